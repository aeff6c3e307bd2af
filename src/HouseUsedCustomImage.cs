/// <summary>
/// A custom image the user placed in the house: on a face ("a" or "b") of a wall, its centre
/// distanceFromStart (cm) along the face, its bottom marginFloor (cm) above the floor; Width and
/// Height in mm; State 1 when deleted.
/// </summary>
public class HouseUsedCustomImage
{
    public string GUID;
    public string wallGUID;
    public string wallSide;
    public double distanceFromStart;
    public double marginFloor;
    public double Width;
    public double Height;
    public CustomImageType ShowType;
    public int State;
}
