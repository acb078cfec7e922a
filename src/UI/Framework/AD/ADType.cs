/// <summary>
/// 广告类型
/// </summary>
public enum ADType
{
    Banner,
    /// <summary>激励视频，不可跳过</summary>
    Video,
    /// <summary>全屏视频（插屏），可跳过</summary>
    VideoSkipable,
}
