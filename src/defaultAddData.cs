/// <summary>
/// The server's result of an add or export request: success and error message, and the new
/// record's ID.
/// </summary>
public class defaultAddData : defaultData
{
    public int ID { get; set; }
}
