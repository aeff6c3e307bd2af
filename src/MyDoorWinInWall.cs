using GaiaDrawingEnginee.Attachment;

/// <summary>
/// An opening of a wall: a door, a window, a hole or a measured (Gaia) double-face attachment,
/// with its distance along the wall (plan units).
/// </summary>
public class MyDoorWinInWall
{
    public RoomWallDoorDto _myDoor;
    public RoomWallWindowDto _myWin;
    public RoomWallHoleDto _myHole;
    public DoubleFaceAttachment doubleFaceAttachment;
    public double marginLeft;
}
