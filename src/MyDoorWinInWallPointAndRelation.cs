using UnityEngine;

/// <summary>
/// A point of a cut line: whether it joins the next point (nexePointRelation) and whether it
/// begins a piece of the face.
/// </summary>
public class MyDoorWinInWallPointAndRelation
{
    public Vector3 point;
    public bool nexePointRelation;
    public bool isBegin;
}
