/// <summary>
/// 内购失败原因
/// </summary>
public enum IAPFailReason
{
    None,
    /// <summary>没有完成购买</summary>
    NotCpl,
}
