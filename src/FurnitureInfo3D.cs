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
    /// <summary>The product's catalogue entry (its proSort), when it is a catalogue product.</summary>
    public Products dtoParms;
    /// <summary>The floor border (波打线) area this object belongs to, on floor border pieces.</summary>
    public BoDaXianDto boDaXianDto;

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

    /// <summary>
    /// Whether the item's data is gone: missing from the plan or marked deleted.
    /// </summary>
    public bool CheckMyProDeleteStatus()
    {
        switch (myType)
        {
            case 1:
                return GetMyDoorDto(false) == null;
            case 2:
                return GetMyWinDto(false) == null;
            case 3:
                return GetMyHoleDto(false) == null;
            default:
                RoomProductDto dto = GetMyProductDto();
                return dto == null || dto.DeleteStatus != 0;
        }
    }
}
