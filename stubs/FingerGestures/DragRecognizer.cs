// Stand-in for FingerGestures: DragRecognizer, one finger pressed and moved more than
// MoveTolerance pixels. Sends "OnDrag" (DragGesture): Started when the move passes the tolerance,
// Updated with each move (the first one carrying the move from the press), Ended on release or
// when a second finger comes.
using UnityEngine;

public class DragRecognizer : GestureRecognizer
{
    public float MoveTolerance = 5f;

    bool down;
    bool dragging;
    Vector2 start;
    Vector2 last;
    int finger;

    public DragRecognizer() : base("OnDrag") { }

    void OnDisable()
    {
        down = dragging = false;
    }

    void Update()
    {
        if (Input.touchCount != 1)
        {
            if (dragging)
            {
                Send(new DragGesture { Phase = ContinuousGesturePhase.Ended, Position = last, StartPosition = start, Fingers = FingersOf(finger) });
            }
            down = dragging = false;
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            down = true;
            dragging = false;
            start = last = touch.position;
            finger = touch.fingerId;
            return;
        }
        if (!down)
        {
            return;
        }
        if (!dragging && Vector2.Distance(touch.position, start) > MoveTolerance)
        {
            dragging = true;
            Send(new DragGesture { Phase = ContinuousGesturePhase.Started, Position = start, StartPosition = start, Fingers = FingersOf(finger) });
        }
        if (dragging && touch.position != last)
        {
            Send(new DragGesture { Phase = ContinuousGesturePhase.Updated, Position = touch.position, StartPosition = start, Fingers = FingersOf(finger), DeltaMove = touch.position - last });
            last = touch.position;
        }
        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            if (dragging)
            {
                Send(new DragGesture { Phase = ContinuousGesturePhase.Ended, Position = touch.position, StartPosition = start, Fingers = FingersOf(finger) });
            }
            down = dragging = false;
        }
    }
}
