/// <summary>
/// A custom image the user placed in the house.
/// </summary>
public class HouseUsedCustomImage
{
    public double Width;
    public double Height;
    public CustomImageType ShowType;
    public int State;
}
