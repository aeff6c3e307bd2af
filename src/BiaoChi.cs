/// <summary>
/// A ruler (标尺) of the 2D plan between two items, or between an item and a wall.
/// </summary>
public class BiaoChi
{
    public string BiaoChiGUID1;
    public string BiaoChiGUID2;
    public string OBJ1GUID;
    public string OBJ2GUID;
    public string WallGUID;
}
