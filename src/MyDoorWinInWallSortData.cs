using UnityEngine;

/// <summary>
/// One edge of an opening on a wall face (isBegin: its left edge), with the opening's place and
/// extent, in 3D units.
/// </summary>
public class MyDoorWinInWallSortData
{
    public Vector3 bottomPoint;
    public MyDoorWinInWall doorWinData;
    public bool isBegin;
    public float mLeft;
    public string guid;
    public float marginFloor;
    public float height;
    public float marginTop;
}
