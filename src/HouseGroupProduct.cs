/// <summary>
/// A group of products placed together in the plan.
/// </summary>
public class HouseGroupProduct
{
    public string GUID;
    public string ParentGUID;
    public string RoomDtoGUID;
    public string coordinate;
    public string realSize;
    public int DeleteStatus;
}
