/// <summary>
/// How a finger began a 2D gesture: a finger going down (the start of a drag) or a tap.
/// </summary>
public enum My2DFingerGestureType
{
    My2DFingerDown,
    My2DFingerTap
}
