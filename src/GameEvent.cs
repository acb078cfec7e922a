/// <summary>
/// 游戏事件（EventCenter 的键）
/// </summary>
public enum GameEvent
{
    OnAppShow,
    OnAppHide,
    OnAppPause,
    OnAppResume,
    OnAppKill,
    OnDateChange,
    OnProjectLeave,
    OnProjectReturn,
    AdVideoCall,
    AdVideoCheck,
    AdVideoShow,
    AdVideoRsl,
}
