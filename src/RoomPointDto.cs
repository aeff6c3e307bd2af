using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A point of the plan where walls meet, in plan units.
/// </summary>
public class RoomPointDto
{
    public string gUID;
    public double x;
    public double y;
    public int DeleteStatus;

    /// <summary>
    /// The point as a Vector2.
    /// </summary>
    public Vector2 MyV2()
    {
        return new Vector2((float)x, (float)y);
    }

    /// <summary>
    /// The GUIDs of the points joined to this one by walls that are not deleted.
    /// </summary>
    public List<string> GetAllRelationPointGUIDs()
    {
        List<string> result = new List<string>();
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.DeleteStatus == (int)Enum_DeleteStatus.delete_personSign)
            {
                continue;
            }
            string other = null;
            if (wall.BeginPointGUID == gUID)
            {
                other = wall.EndPointGUID;
            }
            else if (wall.EndPointGUID == gUID)
            {
                other = wall.BeginPointGUID;
            }
            if (other != null && !result.Contains(other))
            {
                result.Add(other);
            }
        }
        return result;
    }
}
