using System.Collections.Generic;

/// <summary>
/// A window in a wall: its product, size, place along the wall and height above the floor.
/// </summary>
public class RoomWallWindowDto
{
    public string gUID;
    public string doorProductID;
    public string wallGUID;
    public string backWallGUID;
    public string realSize;
    public double distanceFromStart;
    public double backWallDistanceFromStart;
    public float marginFloor;
    public string FlipStatus;
    public int DeleteStatus;
    public bool isMiniVersion;
    public List<string> miniModelChangeMat = new List<string>();
    public bool ShowMatSameAs;
}
