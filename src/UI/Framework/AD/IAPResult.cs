/// <summary>
/// Result of a purchase: a success flag and, on failure, the reason.
/// </summary>
public class IAPResult
{
    public bool isSuccess;
    public IAPFailReason failReason;
}
