/// <summary>
/// Result of an ad request: success flag, failure reason and error code; ADContext pairs it with
/// the request's type, slot and id.
/// </summary>
public class ADResult
{
    public bool isSuccess;
    public ADFailReason failReason;
    public int errorCode;
}


public class ADContext
{
    public ADType type;
    public string slot;
    public int id;
    public ADResult result;
}
