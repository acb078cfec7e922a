/*
 * Drives an Android ad plugin through AndroidJavaObject. The constructor creates a persistent
 * GameObject whose listener component receives Java callbacks and routes them to OnVideoAdResult
 * and OnPermission. It then subscribes to project leave/return events and initializes the SDK,
 * which also requests permission. ShowAd dispatches by ad type. Banners are reference-counted, so
 * only the first show and the last hide reach the plugin. Each video request stores one result
 * callback, which is cleared once a result arrives.
 */
using System;
using UnityEngine;

/// <summary>
/// 穿山甲广告播放器
/// </summary>
public class CSJCtrler : IADCtrler
{
    public const string NAME_OF_GO_WITH_ANDRIOD_CB = "GameEntry";
    public const string PACKAGE_NAME = "com.yw.csjsdklib.Unity2Android";

    public static string APP_ID = SDKConst.CSJ_APP_ID;
    public static string GAME_INFO = SDKConst.CSJ_GAME_INFO;
    public static string SLOT_ID_BANNER_AD = SDKConst.CSJ_SLOT_ID_BANNER_AD;
    public static string SLOT_ID_FULL_SCREEN_VIDEO_AD = SDKConst.CSJ_SLOT_ID_FULL_SCREEN_VIDEO_AD;
    public static int INDEX_REWARD_VIDEO_ADS = 0;
    public static string[] SLOT_IDS_OF_REWARD_VIDEO_AD = SDKConst.CSJ_SLOT_IDS_OF_REWARD_VIDEO_AD;

    /// <summary>
    /// Rotates through the reward slot ids: with three ids, successive reads give indexes 0, 1, 2,
    /// 0… Each read advances the index, so read it once per request.
    /// </summary>
    public static string SLOT_ID_REWARD_VIDEO_AD {
        get {
            if (INDEX_REWARD_VIDEO_ADS == SLOT_IDS_OF_REWARD_VIDEO_AD.Length) INDEX_REWARD_VIDEO_ADS = 0;
            return SLOT_IDS_OF_REWARD_VIDEO_AD[INDEX_REWARD_VIDEO_ADS++];
        }
    }

    private GameObject /*放脚本的物体*/ andCdGo;
    private Action<ADResult>/*视频广告结果回调*/ onVideoResult;
    private CSJAndroidAdCallBackListener listener;
    private AndroidJavaObject/*执行插件java代码的脚本*/ _ajc;
    /// <summary>
    /// Counts outstanding banner show requests, so the banner is hidden only when the last
    /// requester releases it.
    /// </summary>
    private int /*有多少个场景需要显示emp BANNER*/ showBannerCount = 0;

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void Log(string msg) { Debug.Log(DateTime.Now.ToString() + " [CSJCtrler] - " + msg); }

    public CSJCtrler()
    {
        // RequestPermission hands this same name to Java as the callback target, so the object's
        // name must match NAME_OF_GO_WITH_ANDRIOD_CB for replies to arrive.
        this.andCdGo = new GameObject(NAME_OF_GO_WITH_ANDRIOD_CB);
        GameObject.DontDestroyOnLoad(this.andCdGo);
        this.listener = this.andCdGo.AddComponent<CSJAndroidAdCallBackListener>();
        this.listener.onResult = OnVideoAdResult;
        this.listener.onPermission = OnPermission;

        // 防止project leave的时候，andCdGo还在监听
        Listen(true);
        Init();
    }


    private void Listen(bool isOn)
    {
        SingletonMono<Game>.Instance.ec.Listen(isOn, GameEvent.OnProjectLeave, OnProjectLeave_ev);
        SingletonMono<Game>.Instance.ec.Listen(isOn, GameEvent.OnProjectReturn, OnProjectReturn_ev);
    }

    private void OnProjectLeave_ev(object e)
    {
        // The suffix makes the name stop matching the one given to Java, so name-addressed
        // callbacks miss this object until OnProjectReturn_ev restores the name.
        andCdGo.name += "_Leaving";
    }
    private void OnProjectReturn_ev(object e)
    {
        andCdGo.name = NAME_OF_GO_WITH_ANDRIOD_CB;
    }


    #region Ctrler
    public void ShowAd(ADType type, string id, Action<ADResult> onResult, Action onShow)
    {
        // onShow fires before the plugin is asked for anything, for every type, even when the
        // request then fails.
        onShow?.Invoke();
        switch (type)
        {
            case ADType.Banner:
                // Post-increment means only the 0→1 transition calls the plugin: two scenes
                // requesting a banner give a count of 2 but one ShowBanner call.
                if (showBannerCount++ == 0) ShowBannerAd();
                break;
            case ADType.VideoSkipable:
                // Only one video callback is kept, so a second request before the first result
                // replaces it and the first callback never fires.
                this.onVideoResult = onResult;
                ShowFullScrrenVideoAd();
                break;
            case ADType.Video:
                this.onVideoResult = onResult;
                ShowRewardVideoAd();
                break;
        }
    }

    public void PreLoadAd(ADType type, string id, Action<ADResult> onResult)
    {

    }

    public void HideAd(ADType type, string id)
    {
        // Mirrors ShowAd: with a count of 2, the first hide leaves the banner visible and the
        // second, seeing 1, hides it.
        if (type == ADType.Banner) if (showBannerCount-- == 1) HideBannerAd();
    }

    #endregion 

    private void Init()
    {
        try
        {
            // If constructing the Java object throws, _ajc stays null. Later calls on it then
            // throw inside their own try blocks: the banner calls just log, and the video calls
            // report an Error result.
            _ajc = new AndroidJavaObject(PACKAGE_NAME);
            _ajc.Call("InitCSJSDK", APP_ID, GAME_INFO);
            RequestPermission();
        }
        catch (Exception e) { Debug.LogError(e); }
    }

    private void ShowBannerAd()
    {
        try
        {
            _ajc.Call("ShowBanner", SLOT_ID_BANNER_AD, 112, -1, 30);

        }
        catch (Exception e) { Debug.LogError(e); }
    }
    private void HideBannerAd()
    {
        try
        {
            _ajc.Call("hideBanner");

        }
        catch (Exception e) { Debug.LogError(e); }
    }

    private void ShowRewardVideoAd()
    {
        // On any exception a failed Error result is delivered at once, so the caller's callback
        // still fires.
        try
        {
            // Reading SLOT_ID_REWARD_VIDEO_AD advances the rotation, so each reward request uses
            // the next slot id.
            _ajc.Call("ShowRewardVideoAd", SLOT_ID_REWARD_VIDEO_AD);

        }
        catch (Exception e) { Debug.LogError(e); OnVideoAdResult(new ADResult { isSuccess = false, failReason = ADFailReason.Error }); }
    }

    /// <summary>
    /// 展示全屏视频
    /// </summary>
    private void ShowFullScrrenVideoAd()
    {
        try
        {
            _ajc.Call("ShowFullScrrenVideoAd", SLOT_ID_FULL_SCREEN_VIDEO_AD);
        }
        catch (Exception e) { Debug.LogError(e); OnVideoAdResult(new ADResult { isSuccess = false, failReason = ADFailReason.Error }); }
    }

    /// <summary>
    /// Reached from the Java listener and from the catch blocks above. The callback is cleared
    /// after use, so a second result for the same request goes nowhere.
    /// </summary>
    private void OnVideoAdResult(ADResult rsl)
    {
        onVideoResult?.Invoke(rsl);
        onVideoResult = null;

        if (!rsl.isSuccess)
        {
            Log("failReason => " + rsl.failReason.ToString());
        }
    }

    /// <summary>
    /// Java调用获得的权限结果
    /// </summary>
    private void OnPermission(string msg)
    {
        // Only the reply "NO" triggers another request; any other reply is ignored.
        if (msg == "NO") RequestPermission();
    }
    private void RequestPermission()
    {
        // This call has no try block of its own: from Init its exceptions are caught by Init's
        // handler, but from OnPermission they propagate.
        AndroidJavaObject contextObject = new AndroidJavaObject("com.wonder.utils.MUnityActivity");
        contextObject.Call("RequestPermission", NAME_OF_GO_WITH_ANDRIOD_CB, "PermissionCallBack");
    }
}
