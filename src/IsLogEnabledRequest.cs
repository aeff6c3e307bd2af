/// <summary>
/// Request naming a customer and client type for the log-enabled check.
/// </summary>
public class IsLogEnabledRequest
{
    public int CustomerID
    {
        get;
        set;
    }
    public int ClientType
    {
        get;
        set;
    }
}
