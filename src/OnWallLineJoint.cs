/// <summary>
/// The six measuring lines of the selected item: to the walls up, down, left and right, and to
/// the ceiling and floor (HeightUp, HeightDown); onWall tells whether the item hangs on a wall.
/// The objects stay the same; their values change through LineJoint.setValue.
/// </summary>
public class OnWallLineJoint
{
    public LineJoint up = new LineJoint();
    public LineJoint down = new LineJoint();
    public LineJoint left = new LineJoint();
    public LineJoint right = new LineJoint();
    public LineJoint HeightUp = new LineJoint();
    public LineJoint HeightDown = new LineJoint();
    public bool onWall;

    /// <summary>Whether the up line is shown and reaches somewhere (longer than zero).</summary>
    public bool upInBounds()
    {
        return InBounds(up);
    }

    public bool downInBounds()
    {
        return InBounds(down);
    }

    public bool leftInBounds()
    {
        return InBounds(left);
    }

    public bool rightInBounds()
    {
        return InBounds(right);
    }

    static bool InBounds(LineJoint line)
    {
        return line.isShow && line.length > 0;
    }
}
