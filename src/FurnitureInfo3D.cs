using UnityEngine;

/// <summary>
/// What a drawn item is: a product (myType 0), a door (1), a window (2) or a hole (3), its GUID,
/// and the wall or floor it sits on.
/// </summary>
public class FurnitureInfo3D : MonoBehaviour
{
    public int myType;
    public string myProGUID;
    public ProduceSortList myProSort;
    /// <summary>"floor" or "wall": what the item stands on.</summary>
    public string parentTag;
    public GameObject parentWall;

    public RoomProductDto GetMyProductDto()
    {
        return ShareMethods.GetProductDataByGUID(myProGUID);
    }

    public RoomWallDoorDto GetMyDoorDto(bool includeDeleted)
    {
        RoomWallDoorDto dto = ShareMethods.GetDoorDataByGUID(myProGUID);
        return dto != null && (includeDeleted || dto.DeleteStatus == 0) ? dto : null;
    }

    public RoomWallWindowDto GetMyWinDto(bool includeDeleted)
    {
        RoomWallWindowDto dto = ShareMethods.GetWindowDataByGUID(myProGUID);
        return dto != null && (includeDeleted || dto.DeleteStatus == 0) ? dto : null;
    }

    public RoomWallHoleDto GetMyHoleDto(bool includeDeleted)
    {
        RoomWallHoleDto dto = ShareMethods.GetHoleDataByGUID(myProGUID);
        return dto != null && (includeDeleted || dto.DeleteStatus == 0) ? dto : null;
    }
}
