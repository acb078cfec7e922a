/*
 * Plays ByteDance Union SDK video ads through two proxies, one for reward video and one for
 * full-screen video, each starting an asynchronous load when constructed. The controller keeps one
 * pending result callback and the type being shown. A proxy's result is forwarded only when its
 * type matches showingType. The proxy is then replaced by a freshly loading one unless the result
 * is an Error failure. Banner, preload and hide requests do nothing. Each proxy tracks a State and
 * turns SDK listener callbacks into ADResult: a close after video completion counts as success,
 * anything else as NotCpl.
 */
using ByteDance.Union;
using System;
using UnityEngine;

/// <summary>
/// 穿山甲广告播放器
/// </summary>
public class TiktokCtrler : IADCtrler
{
    public const string GAME_INFO = "泳池派对";
    public static string APP_ID = SDKConst.CSJ_APP_ID;
    public static string SLOT_ID_BANNER_AD = SDKConst.CSJ_SLOT_ID_BANNER_AD;
    public static string SLOT_ID_FULL_SCREEN_VIDEO_AD = SDKConst.CSJ_SLOT_ID_FULL_SCREEN_VIDEO_AD;
    public static string[] SLOT_IDS_OF_REWARD_VIDEO_AD = SDKConst.CSJ_SLOT_IDS_OF_REWARD_VIDEO_AD;
    public static int INDEX_REWARD_VIDEO_ADS = 0;
    /// <summary>
    /// Same rotation as the other controller; each CreateNewVideoAd_RW reads it, so every
    /// replacement reward proxy loads the next slot id.
    /// </summary>
    public static string SLOT_ID_REWARD_VIDEO_AD {
        get {
            if (INDEX_REWARD_VIDEO_ADS == SLOT_IDS_OF_REWARD_VIDEO_AD.Length) INDEX_REWARD_VIDEO_ADS = 0;
            return SLOT_IDS_OF_REWARD_VIDEO_AD[INDEX_REWARD_VIDEO_ADS++];
        }
    }

    /// <summary>
    /// Created once and shared by every proxy this controller builds, including replacements.
    /// </summary>
    private ByteDance.Union.AdNative sdk;
    private TiktokVideoAdProxy_RW videoAd_RW;
    private TiktokVideoAdProxy_FS videoAd_FS;
    private Action<ADResult>/*视频广告结果回调*/ onVideoResult;
    private ADType/*正在播放的视频广告类型*/ showingType;

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void Log(string msg) { Debug.Log(DateTime.Now.ToString() + " [TiktokCtrler] - " + msg); }

    public TiktokCtrler()
    {
        this.sdk = ByteDance.Union.SDK.CreateAdNative();
        // Separate try blocks let one proxy be built even if the other's construction throws.
        try
        {
            CreateNewVideoAd_RW();
        }
        catch (Exception e) { Debug.LogError(e); }
        try
        {
            CreateNewVideoAd_FS();
        }
        catch (Exception e) { Debug.LogError(e); }
    }



    #region Ctrler
    /// <summary>
    /// onShow goes to the proxy, which calls it only when the SDK reports the ad as shown, not at
    /// request time.
    /// </summary>
    public void ShowAd(ADType type, string id, Action<ADResult> onResult, Action onShow)
    {
        switch (type)
        {
            // Banners are accepted and ignored.
            case ADType.Banner:
                break;
            case ADType.VideoSkipable:
                // Overwrites any pending callback; the earlier caller then never hears back.
                this.onVideoResult = onResult;
                this.showingType = type;
                this.videoAd_FS.Show(onShow);
                break;
            case ADType.Video:
                this.onVideoResult = onResult;
                this.showingType = type;
                this.videoAd_RW.Show(onShow);
                break;
        }
    }

    public void PreLoadAd(ADType type, string id, Action<ADResult> onResult)
    {

    }

    public void HideAd(ADType type, string id)
    {
        
    }

    #endregion

    /// <summary>
    /// Disposing first clears the old proxy's onResult and marks it Dispose, so its late callbacks
    /// cannot reach this controller and an ad that loads late is dropped.
    /// </summary>
    private void CreateNewVideoAd_RW()
    {
        videoAd_RW?.Dispose();
        videoAd_RW = new TiktokVideoAdProxy_RW(SLOT_ID_REWARD_VIDEO_AD, sdk, OnVideoAdResult_RW);
    }
    private void CreateNewVideoAd_FS()
    {
        videoAd_FS?.Dispose();
        videoAd_FS = new TiktokVideoAdProxy_FS(SLOT_ID_FULL_SCREEN_VIDEO_AD, sdk, OnVideoAdResult_FS);
    }

    private void OnVideoAdResult_RW(ADResult rsl)
    {
        if (NeedReflashAndHandleResult(rsl, ADType.Video)) CreateNewVideoAd_RW();
    }
    private void OnVideoAdResult_FS(ADResult rsl)
    {
        if (NeedReflashAndHandleResult(rsl, ADType.VideoSkipable)) CreateNewVideoAd_FS();
    }

    /// <summary>
    /// Returns true when the proxy should be replaced: on success or on a NotCpl/NotReady failure.
    /// An Error keeps it. For example, a reward ad closed early gives NotCpl: the caller gets the
    /// failure and a new proxy starts loading. After a load Error the proxy keeps no ad, so the
    /// next Show reports NotReady, which then triggers replacement.
    /// </summary>
    private bool NeedReflashAndHandleResult(ADResult rsl, ADType type)
    {
        // Results from the proxy not being shown, e.g. a full-screen load error while a reward ad
        // plays, must not reach the current caller.
        if (type == showingType)
        {
            onVideoResult?.Invoke(rsl);
            onVideoResult = null;
        }
        if (rsl.isSuccess) return true;
        return rsl.failReason != ADFailReason.Error;
    }
}

/// <summary>
/// Wraps one reward-video load-and-show cycle, acting both as the SDK's load listener and as the
/// ad's interaction listener.
/// </summary>
internal class TiktokVideoAdProxy_RW : ITiktokVideoAdProxy
                                     , IRewardAdInteractionListener
                                     , IRewardVideoAdListener
{
    public enum State { None, Creating, Created, Playing, PlayCpl, Closed, Dispose}
    /// <summary>
    /// Static counter shared by all reward proxies, giving each instance a distinct id for logging:
    /// 1, 2, 3…
    /// </summary>
    private static int ID = 0;
    private int id;
    private string slotId;
    private RewardVideoAd realAd;
    private State state = State.None;
    private Action onShow;
    private Action<ADResult> onResult;

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void Log(string msg) { Debug.Log(DateTime.Now.ToString() + " [TiktokVideoAdProxy_RW][" + id + "]["+state+"] - " + msg); }

    public TiktokVideoAdProxy_RW(string slotId, ByteDance.Union.AdNative sdk, Action<ADResult> onResult)
    {
        id = ID += 1;
        this.slotId = slotId;
        this.onResult = onResult;
        CreateAsync(sdk);
    }
    public void Show(Action onShow)
    {
        // Covers a Show before loading has finished, after a failed load or after Dispose; it
        // reports NotReady synchronously through onResult.
        if (realAd == null)
        {
            OnAdFail(ADFailReason.NotReady);
            return;
        }
        this.onShow = onShow;
        // Playing is the starting point; only OnVideoComplete moves it to PlayCpl, which OnAdClose
        // checks.
        state = State.Playing;
        realAd.ShowRewardVideoAd();
    }
    public void Dispose()
    {
        // Marking Dispose first lets OnAdReady ignore an ad arriving afterwards; clearing onResult
        // silences any further results.
        state = State.Dispose;
        realAd?.Dispose(); realAd = null;
        onShow = null;
        onResult = null;
    }


    private void CreateAsync(ByteDance.Union.AdNative sdk) 
    {
        state = State.Creating;
        var adSlot = new ByteDance.Union.AdSlot.Builder()
        //代码位
        .SetCodeId(slotId)
        .SetUserID("user123")
        //设置奖励名称
        .SetRewardName("test_name")
        //设置奖励数量        
        .SetRewardAmount(0)
        //设置平台图片接受后的尺寸
        .SetImageAcceptedSize(1080, 1920)
        //横屏
        .SetOrientation(AdOrientation.Horizontal)
        // 支持深度链接: true:http 跳转转为deep link 跳转
        .SetSupportDeepLink(true)
        .Build();
        // Passing this as listener means OnError or OnRewardVideoAdLoad arrives later, possibly
        // after the controller has moved on.
        sdk.LoadRewardVideoAd(adSlot, this);
    }

    private void OnAdReady(RewardVideoAd ad)
    {
        // An ad arriving after Dispose is not stored or wired to listeners.
        if (state == State.Dispose) return;
        if (ad == null)
        {
            OnAdFail(ADFailReason.Error);
            return;
        }

        state = State.Created;
        //SetAdInteractionListener  回调事件
        realAd = ad;
        // Registers this proxy for show, complete and close events on the loaded ad.
        ad.SetRewardAdInteractionListener(this);
    }
    private void OnAdClose()
    {
        // Success needs OnVideoComplete before the close; Playing → close gives NotCpl.
        if (state == State.PlayCpl) 
            OnAdSuccess();
        else 
            OnAdFail(ADFailReason.NotCpl);
        state = State.Closed;
    }
    private void OnAdFail(ADFailReason failReason)
    {
        var result = new ADResult();
        result.isSuccess = false;
        result.failReason = failReason;
        onResult?.Invoke(result);
    }
    /// <summary>
    /// Variant carrying the SDK's error code in the result.
    /// </summary>
    private void OnAdFail(ADFailReason failReason, int errorCode)
    {
        var result = new ADResult();
        result.isSuccess = false;
        result.failReason = failReason;
        result.errorCode = errorCode;
        onResult?.Invoke(result);
    }

    private void OnAdSuccess()
    {
        var result = new ADResult();
        result.isSuccess = true;
        onResult?.Invoke(result);
    }

    /// <summary>
    /// A load failure is reported as Error, which the controller answers by keeping this proxy
    /// rather than replacing it.
    /// </summary>
    void IRewardVideoAdListener.OnError(int errorCode, string message)
    {
        OnAdFail(ADFailReason.Error, errorCode);
    }

    void IRewardVideoAdListener.OnRewardVideoAdLoad(RewardVideoAd ad)
    {
        OnAdReady(ad);
    }

    void IRewardVideoAdListener.OnRewardVideoCached()
    {
    }

    void IRewardAdInteractionListener.OnAdShow()
    {
        onShow?.Invoke();
    }

    void IRewardAdInteractionListener.OnAdVideoBarClick()
    {
    }

    void IRewardAdInteractionListener.OnAdClose()
    {
        OnAdClose();
    }

    void IRewardAdInteractionListener.OnVideoComplete()
    {
        state = State.PlayCpl;
    }

    /// <summary>
    /// Reports Error immediately. If a close follows, OnAdClose sends a second result, NotCpl; the
    /// controller forwards only the first because it clears its callback after one use.
    /// </summary>
    void IRewardAdInteractionListener.OnVideoError()
    {
        OnAdFail(ADFailReason.Error);
    }

    /// <summary>
    /// Reward verification is ignored; success depends only on completion before close.
    /// </summary>
    void IRewardAdInteractionListener.OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
    }
}

/// <summary>
/// Same lifecycle as the reward proxy, but for full-screen video, with an extra skip callback.
/// </summary>
internal class TiktokVideoAdProxy_FS : ITiktokVideoAdProxy
                                     , IFullScreenVideoAdInteractionListener
                                     , IFullScreenVideoAdListener
{
    public enum State { None, Creating, Created, Playing, PlayCpl, Closed, Dispose}
    /// <summary>
    /// Counter separate from the reward proxy's, so ids of the two kinds can repeat.
    /// </summary>
    private static int ID = 0;
    private int id;
    private string slotId;
    private FullScreenVideoAd realAd;
    private State state = State.None;
    private Action onShow;
    private Action<ADResult> onResult;

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void Log(string msg) { Debug.Log(DateTime.Now.ToString() + " [TiktokVideoAdProxy_FS][" + id + "][" + state + "] - " + msg); }

    public TiktokVideoAdProxy_FS(string slotId, ByteDance.Union.AdNative sdk, Action<ADResult> onResult)
    {
        id = ID += 1;
        this.slotId = slotId;
        this.onResult = onResult;
        CreateAsync(sdk);
    }
    public void Show(Action onShow)
    {
        if (realAd == null)
        {
            OnAdFail(ADFailReason.NotReady);
            return;
        }
        this.onShow = onShow;
        state = State.Playing;
        realAd.ShowFullScreenVideoAd();
    }
    public void Dispose()
    {
        state = State.Dispose;
        realAd?.Dispose(); realAd = null;
        onShow = null;
        onResult = null;
    }

    private void CreateAsync(ByteDance.Union.AdNative sdk)
    {
        state = State.Creating;
        // Unlike the reward slot, no user id or reward settings are set here.
        var adSlot = new ByteDance.Union.AdSlot.Builder()
        //代码位
        .SetCodeId(slotId)
        //设置平台图片接受后的尺寸
        .SetImageAcceptedSize(1080, 1920)
        //横屏
        .SetOrientation(AdOrientation.Horizontal)
        // 支持深度链接: true:http 跳转转为deep link 跳转
        .SetSupportDeepLink(true)
        .Build();
        sdk.LoadFullScreenVideoAd(adSlot, this);
    }

    private void OnAdReady(FullScreenVideoAd ad)
    {
        if (state == State.Dispose) return;
        if (ad == null)
        {
            OnAdFail(ADFailReason.Error);
            return;
        }

        state = State.Created;

        //SetAdInteractionListener  回调事件
        realAd = ad;
        ad.SetFullScreenVideoAdInteractionListener(this);
    }
    private void OnAdClose() 
    {
        if (state == State.PlayCpl) 
            OnAdSuccess();
        else 
            OnAdFail(ADFailReason.NotCpl);
        state = State.Closed;
    }
    private void OnAdFail(ADFailReason failReason)
    {
        var result = new ADResult();
        result.isSuccess = false;
        result.failReason = failReason;
        onResult?.Invoke(result);
    }
    private void OnAdFail(ADFailReason failReason, int errorCode)
    {
        var result = new ADResult();
        result.isSuccess = false;
        result.failReason = failReason;
        result.errorCode = errorCode;
        onResult?.Invoke(result);
    }

    private void OnAdSuccess()
    {
        var result = new ADResult();
        result.isSuccess = true;
        onResult?.Invoke(result);
    }

    void IFullScreenVideoAdListener.OnError(int errorCode, string message)
    {
        OnAdFail(ADFailReason.Error, errorCode);
    }

    void IFullScreenVideoAdListener.OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
    {
        OnAdReady(ad);
    }

    void IFullScreenVideoAdListener.OnFullScreenVideoCached()
    {
    }

    void IFullScreenVideoAdInteractionListener.OnAdShow()
    {
        onShow?.Invoke();
    }

    void IFullScreenVideoAdInteractionListener.OnAdVideoBarClick()
    {
    }

    void IFullScreenVideoAdInteractionListener.OnAdClose()
    {
        OnAdClose();
    }

    void IFullScreenVideoAdInteractionListener.OnVideoComplete()
    {
        // Marks the video as watched so the following close reports success.
        state = State.PlayCpl;
    }

    void IFullScreenVideoAdInteractionListener.OnVideoError()
    {
        OnAdFail(ADFailReason.Error);
    }

    /// <summary>
    /// A skip reports NotCpl at once. If the ad is then closed, OnAdClose reports NotCpl again,
    /// which the controller no longer forwards.
    /// </summary>
    void IFullScreenVideoAdInteractionListener.OnSkippedVideo()
    {
        OnAdFail(ADFailReason.NotCpl);
    }
}
