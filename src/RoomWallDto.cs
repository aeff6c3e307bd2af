using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A wall of the plan between two points, with its doors, windows, holes, waist lines and the
/// skirting and crown lines of its two faces (A and B).
/// </summary>
public class RoomWallDto
{
    public string gUID;
    public string BeginPointGUID;
    public string EndPointGUID;
    public double thickness;
    public int DeleteStatus;
    public List<RoomWallDoorDto> WallDoorList = new List<RoomWallDoorDto>();
    public List<RoomWallWindowDto> WallWindowList = new List<RoomWallWindowDto>();
    public List<RoomWallHoleDto> WallHoleList = new List<RoomWallHoleDto>();
    public List<YaoXianDto> YaoXianList = new List<YaoXianDto>();
    public string WallMeshATiJiaoXianID;
    public int WallMeshATiJiaoXianHeight;
    public string WallMeshADingXianID;
    public int WallMeshADingXianHeight;
    public string WallMeshBTiJiaoXianID;
    public int WallMeshBTiJiaoXianHeight;
    public string WallMeshBDingXianID;
    public int WallMeshBDingXianHeight;

    /// <summary>
    /// The begin point of the wall (zero if it is not in the plan).
    /// </summary>
    public Vector2 MyBPV2()
    {
        foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
        {
            if (point != null && point.gUID == BeginPointGUID)
            {
                return point.MyV2();
            }
        }
        return Vector2.zero;
    }

    /// <summary>
    /// The end point of the wall (zero if it is not in the plan).
    /// </summary>
    public Vector2 MyEPV2()
    {
        foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
        {
            if (point != null && point.gUID == EndPointGUID)
            {
                return point.MyV2();
            }
        }
        return Vector2.zero;
    }

    /// <summary>
    /// The distance from the begin point to the end point, rounded to whole plan units.
    /// </summary>
    public int WallLength()
    {
        return Mathf.RoundToInt(Vector2.Distance(MyBPV2(), MyEPV2()));
    }

    /// <summary>
    /// How many rooms (not deleted) have this wall in their wall list: 0 for a free wall, 1 for a
    /// wall of one room, 2 or more for a wall shared by rooms.
    /// </summary>
    public int CheckWallInRoom()
    {
        int result = 0;
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room == null || room.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign)
            {
                continue;
            }
            if (room.WallGUIDList.Contains(gUID))
            {
                result++;
            }
        }
        return result;
    }
}
