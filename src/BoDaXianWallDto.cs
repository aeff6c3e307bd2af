/// <summary>
/// A segment of a skirting (波打线) path, between two of its points.
/// </summary>
public class BoDaXianWallDto
{
    public string GUID;
    public string BeginPointGUID;
    public string EndPointGUID;
}
