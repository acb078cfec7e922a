using System;

/// <summary>
/// 联盟SDK（隐私协议）的安卓回调：Java 用 UnitySendMessage 调用 GAME_OBJECT_NAME 物体上的方法
/// </summary>
public class AndroidCallBackListener : AndroidCallBackListenerBase<AndroidCallBackListener>
{
    public Action onAccept;

    public override string GAME_OBJECT_NAME => "UnionSDKCallBack";

    #region Android 回调UnityC#方法
    /// <summary>
    /// 用户同意了隐私协议
    /// </summary>
    public void PrivacyAcceptCallBack(string arg)
    {
        Log("PrivacyAcceptCallBack " + arg);
        onAccept?.Invoke();
    }
    #endregion
}
