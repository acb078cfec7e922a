/// <summary>
/// 广告SDK的应用和广告位id（占位值，不是真实的id）
/// </summary>
public static class SDKConst
{
    public const string CSJ_APP_ID = "0000000";
    public const string CSJ_GAME_INFO = "泳池派对";
    public const string CSJ_SLOT_ID_BANNER_AD = "000000001";
    public const string CSJ_SLOT_ID_FULL_SCREEN_VIDEO_AD = "000000002";
    /// <summary>
    /// Reward video has a list of slot ids, read by index, while every other ad kind has one const
    /// id. It is static readonly because C# allows no const arrays.
    /// </summary>
    public static readonly string[] CSJ_SLOT_IDS_OF_REWARD_VIDEO_AD = { "000000003", "000000004" };
}
