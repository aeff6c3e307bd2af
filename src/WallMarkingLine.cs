/// <summary>
/// Which line of a wall its dimension marks measure: the centre line or the inner face.
/// </summary>
public enum WallMarkingLine
{
    CenterWall,
    InteriorWall
}
