/// <summary>
/// How many times a product is used in the 3D view.
/// </summary>
public class UsedProDto
{
    public int usedNum;
}
