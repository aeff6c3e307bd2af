/// <summary>
/// Base of the server's result data: whether the operation succeeded, and the reason when it did
/// not.
/// </summary>
public class defaultData
{
    public bool IsOperationSuccess
    {
        get;
        set;
    }
    public string ErrorMessage
    {
        get;
        set;
    }
}
