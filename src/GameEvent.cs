/// <summary>
/// 游戏事件（EventCenter 的键）
/// </summary>
public enum GameEvent
{
    OnAppShow,
    OnAppHide,
    OnAppKill,
    OnDateChange,
    OnProjectLeave,
    OnProjectReturn,
    AdVideoCall,
    AdVideoCheck,
    AdVideoShow,
    AdVideoRsl,
    /// <summary>
    /// OnAppPause and OnAppResume share the values of OnAppHide and OnAppShow, so each pair is one
    /// and the same event key.
    /// </summary>
    OnAppPause = OnAppHide,
    OnAppResume = OnAppShow,
}
