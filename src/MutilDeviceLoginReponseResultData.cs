/// <summary>
/// The signed-in user of a multi-device login: customer ID and company ID.
/// </summary>
public class MutilDeviceLoginReponseResultData
{
    public int ID { get; set; }
    public int CompanyID { get; set; }
}
