/// <summary>
/// 广告失败原因
/// </summary>
public enum ADFailReason
{
    None,
    /// <summary>出错（加载失败、超时）</summary>
    Error,
    /// <summary>没有看完</summary>
    NotCpl,
    /// <summary>广告还没准备好</summary>
    NotReady,
}
