/// <summary>
/// The request to load a design: how it is packaged and the scan it comes from.
/// </summary>
public class DesignHouseLayoutInfoData
{
    public int ProvideVersion;
    public string ScanningJsonUrl;
    public int mobileSelectDrawType;
    public string ScanningID;
}
