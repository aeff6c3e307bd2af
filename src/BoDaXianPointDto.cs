/// <summary>
/// A point of a skirting (波打线) path, in plan units.
/// </summary>
public class BoDaXianPointDto
{
    public double X;
    public double Y;
}
