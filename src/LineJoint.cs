using UnityEngine;

/// <summary>
/// A measuring line from begin to end (a distance from an item to a wall, or a bounds line), with
/// its centre and length, and whether it and its label are shown.
/// </summary>
public class LineJoint
{
    public Vector3 begin;
    public Vector3 end;
    public Vector3 center;
    public float length;
    public bool isShow;
    public bool showLabel;

    /// <summary>
    /// An empty line, hidden until it takes values through setValue.
    /// </summary>
    public LineJoint()
    {
    }

    public LineJoint(Vector3 begin, Vector3 end) : this(begin, end, true)
    {
    }

    public LineJoint(Vector3 begin, Vector3 end, bool isShow)
    {
        this.begin = begin;
        this.end = end;
        this.isShow = isShow;
        showLabel = true;
        center = (begin + end) / 2f;
        length = Vector3.Distance(begin, end);
    }

    /// <summary>
    /// Takes the values of other in place, so that lists holding this object see them. A null
    /// other hides the line.
    /// </summary>
    public void setValue(LineJoint other)
    {
        if (other == null)
        {
            isShow = false;
            showLabel = false;
            return;
        }
        begin = other.begin;
        end = other.end;
        center = other.center;
        length = other.length;
        isShow = other.isShow;
        showLabel = other.showLabel;
    }
}
