
/// <summary>
/// Reply to a log upload; Result holds a boolean outcome.
/// </summary>
public class SendLogToServerResultData : defaultData
{
    public bool Result
    {
        get;
        set;
    }
}
