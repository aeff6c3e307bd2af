// Stand-in for FingerGestures: LongPressRecognizer, one finger held Duration seconds without moving
// more than MoveTolerance pixels. Sends "OnLongPress" (LongPressGesture) once per press.
using UnityEngine;

/// <summary>
/// Follows one finger from its Began frame: a second finger, a lift or a stray ends the press, and
/// Duration seconds held sends it once.
/// </summary>
public class LongPressRecognizer : GestureRecognizer
{
    public float Duration = 1f;
    public float MoveTolerance = 5f;

    bool down;
    Vector2 start;
    float startTime;

    public LongPressRecognizer() : base("OnLongPress") { }

    void OnDisable()
    {
        down = false;
    }

    void Update()
    {
        if (Input.touchCount != 1)
        {
            down = false;
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            down = true;
            start = touch.position;
            startTime = Time.time;
            return;
        }
        if (!down)
        {
            return;
        }
        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled || Vector2.Distance(touch.position, start) > MoveTolerance)
        {
            down = false;
            return;
        }
        if (Time.time - startTime >= Duration)
        {
            down = false;
            Send(new LongPressGesture { Position = touch.position, StartPosition = start, Fingers = FingersOf(touch.fingerId) });
        }
    }
}
