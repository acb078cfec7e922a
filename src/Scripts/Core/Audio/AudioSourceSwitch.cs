/// <summary>
/// 声音开关（即 Data.isSound，存档名 "isSound"）
/// </summary>
public static class AudioSourceSwitch
{
    public static LocalStorageBBBool isSound;
}
