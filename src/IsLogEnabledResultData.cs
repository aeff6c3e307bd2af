
/// <summary>
/// Reply to the log-enabled check; Result holds the boolean answer.
/// </summary>
public class IsLogEnabledResultData : defaultData
{ public bool Result
    {
        get;
        set;
    }
}
