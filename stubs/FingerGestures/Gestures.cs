// Stand-in for FingerGestures: the gestures the recognizers hand to their handlers in the event
// message (a tap, a long press, a drag and a pinch) and the phase of a continuous gesture.
using System.Collections.Generic;
using UnityEngine;

public enum ContinuousGesturePhase
{
    Started,
    Updated,
    Ended
}

public class Gesture
{
    /// <summary>Where the finger is now (screen pixels); for two fingers, their midpoint.</summary>
    public Vector2 Position;
    /// <summary>Where the finger went down; for two fingers, their midpoint then.</summary>
    public Vector2 StartPosition;
    /// <summary>The fingers making the gesture.</summary>
    public List<FingerGestures.Finger> Fingers;
}

public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase;
}

public class TapGesture : Gesture
{
}

public class LongPressGesture : Gesture
{
}

public class DragGesture : ContinuousGesture
{
    /// <summary>The finger's move since the previous event of this drag (pixels).</summary>
    public Vector2 DeltaMove;
}

public class PinchGesture : ContinuousGesture
{
    /// <summary>Change of the distance between the two fingers since the previous event (pixels):
    /// above 0 when they move apart, below 0 when they close.</summary>
    public float Delta;
}
