using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Shared state and lookups of the plan: the current solution, its data by GUID and the objects
/// drawn for it, the plan's units and the log files.
/// </summary>
public class ShareMethods : MonoBehaviour
{
    public static ShareMethods shareMethods;
    public static HouseLayoutSolutionDto currentProgramData;

    /// <summary>realSize is in mm, the plan in cm.</summary>
    public static float furnitureScale = 10f;
    /// <summary>Plan units (cm) per 3D unit (m).</summary>
    public static float exceptNum = 100f;
    /// <summary>Width of a drawn plan line, in plan units.</summary>
    public static float lineWidth = 2f;
    public static string currentClickRoomGUID;
    public static MyDeviceType curDeviceType = MyDeviceType.iPad;
    public static bool is3D;

    void Awake()
    {
        shareMethods = this;
    }

    public static RoomDto GetRoomDtoDataByGUID(string guid)
    {
        return currentProgramData.RoomList.Find(r => r.gUID == guid);
    }

    public static RoomWallDto GetWallDataByGUID(string guid)
    {
        return currentProgramData.WallList.Find(w => w.gUID == guid);
    }

    public static RoomPointDto GetPointDataByGUID(string guid)
    {
        return currentProgramData.PointList.Find(p => p.gUID == guid);
    }

    public static RoomProductDto GetProductDataByGUID(string guid)
    {
        return currentProgramData.RoomProductDtoList.Find(p => p.gUID == guid);
    }

    public static RoomWallDoorDto GetDoorDataByGUID(string guid)
    {
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            RoomWallDoorDto door = wall.WallDoorList.Find(d => d.gUID == guid);
            if (door != null)
            {
                return door;
            }
        }
        return null;
    }

    public static RoomWallWindowDto GetWindowDataByGUID(string guid)
    {
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            RoomWallWindowDto win = wall.WallWindowList.Find(d => d.gUID == guid);
            if (win != null)
            {
                return win;
            }
        }
        return null;
    }

    public static RoomWallHoleDto GetHoleDataByGUID(string guid)
    {
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            RoomWallHoleDto hole = wall.WallHoleList.Find(d => d.gUID == guid);
            if (hole != null)
            {
                return hole;
            }
        }
        return null;
    }

    public static RoomWallDoorDto searchDoorFromData(string guid)
    {
        return GetDoorDataByGUID(guid);
    }

    public static RoomWallWindowDto searchWindowFromData(string guid)
    {
        return GetWindowDataByGUID(guid);
    }

    public static RoomWallHoleDto searchHoleFromData(string guid)
    {
        return GetHoleDataByGUID(guid);
    }

    /// <summary>
    /// The first object named name among the children of parent, at any depth.
    /// </summary>
    public static GameObject GetSubGameObjectBySubName(GameObject parent, string name)
    {
        if (parent == null)
        {
            return null;
        }
        foreach (Transform child in parent.transform)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject found = GetSubGameObjectBySubName(child.gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The 2D object of a wall, under GlobalObject.lines.
    /// </summary>
    public static GameObject GetWallGObj(RoomWallDto wall)
    {
        return GetSubGameObjectBySubName(GlobalObject.lines, wall.gUID);
    }

    /// <summary>
    /// The 2D object of a product (or group) under parent, by default the plan's houseAnchor.
    /// </summary>
    public static GameObject GetProductGObj(string guid, GameObject parent = null)
    {
        return GetSubGameObjectBySubName(parent != null ? parent : GlobalObject.houseAnchor, guid);
    }

    /// <summary>
    /// The 2D floor of a room, named by the room's GUID.
    /// </summary>
    public static GameObject GetFloorGObj(string roomGUID)
    {
        return GetSubGameObjectBySubName(GlobalObject.houseAnchor, roomGUID);
    }

    /// <summary>
    /// The room's outline: its points, in order, on the plan.
    /// </summary>
    public static List<Vector2> ReturnRoomPointDto(List<string> pointGUIDs)
    {
        List<Vector2> points = new List<Vector2>();
        foreach (string guid in pointGUIDs)
        {
            points.Add(GetPointDataByGUID(guid).MyV2());
        }
        return points;
    }

    public void AddLogStrMessage(string message, bool isError)
    {
        WriteLog("Log.txt", message);
    }

    public void AddDiagnosisLogStrMessage(string message, bool isError = false)
    {
        WriteLog("Diagnosis.txt", message);
    }

    static void WriteLog(string fileName, string message)
    {
        File.AppendAllText(Path.Combine(Application.persistentDataPath, fileName), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
    }
}
