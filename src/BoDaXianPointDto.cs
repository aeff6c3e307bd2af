/// <summary>
/// A point of a skirting (波打线) path, in plan units.
/// </summary>
public class BoDaXianPointDto
{
    public string GUID;
    public double X;
    public double Y;
}
