/*
 * Turns string callbacks from the Android side into C# events: the success callbacks raise
 * onResult with isSuccess true, a load failure raises it with ADFailReason.Error, and permission
 * callbacks pass their string to onPermission.
 */
using UnityEngine;
using System.Diagnostics;
using System;

public class CSJAndroidAdCallBackListener : MonoBehaviour {
    public Action onShow;
    public Action<ADResult> onResult;
    public Action<string> onPermission;

    /// <summary>
    /// Calls are compiled away unless UNITY_EDITOR is defined.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void Log(string msg) {
        UnityEngine.Debug.Log(DateTime.Now.ToString() + " [CSJAdCallBackListener] - " + msg);
    }

    void OnAdFail(ADFailReason failReason) {
        // With no subscriber, the result is dropped.
        onResult?.Invoke(new ADResult() { isSuccess = false, failReason = failReason });
    }

    void OnAdSuccess() {
        onResult?.Invoke(new ADResult() { isSuccess = true });
    }

    #region Android 回调UnityC#方法
    void Awake() {
    }

    /// <summary>
    /// The string argument is ignored; three callbacks report the same success.
    /// </summary>
    public void AdSuccessCallBack(string arg) { OnAdSuccess(); }

    public void AdLoadFailCallBack(string arg) { OnAdFail(ADFailReason.Error); }

    public void AdPullFullScreenAdSuccess(string arg) { OnAdSuccess(); }

    public void PullRewardAdSuccess(string arg) { OnAdSuccess(); }

    /// <summary>
    /// Splash and info callbacks take no action.
    /// </summary>
    public void SplashAdShow(string arg) {
    }


    public void SplashAdClose(string arg) {
    }

    public void InfoAdShow(string arg) {
    }
    #endregion
    #region 权限

    /// <summary>
    /// 权限请求回调
    /// </summary>
    public void PermissionCallBack(string arg) {
        onPermission?.Invoke(arg);
    }

    #endregion
}
