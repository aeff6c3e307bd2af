// Stand-in for FingerGestures: TapRecognizer, a finger pressed and released within MoveTolerance
// pixels; with RequiredTaps above 1 the taps must follow each other within MaxDelayBetweenTaps
// seconds at the same place. Sends "OnTap" (TapGesture).
using UnityEngine;

/// <summary>
/// Each release within MoveTolerance of its press adds to taps; a late or distant one restarts at
/// one, and reaching RequiredTaps sends and resets.
/// </summary>
public class TapRecognizer : GestureRecognizer
{
    public int RequiredTaps = 1;
    public float MoveTolerance = 10f;
    public float MaxDelayBetweenTaps = 0.5f;

    bool down;
    Vector2 start;
    int taps;
    float lastTapTime;
    Vector2 firstTapPosition;

    public TapRecognizer() : base("OnTap") { }

    void OnDisable()
    {
        down = false;
        taps = 0;
    }

    void Update()
    {
        int count = Input.touchCount;
        if (count == 0)
        {
            return;
        }
        if (count > 1)
        {
            down = false;
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            down = true;
            start = touch.position;
        }
        if (!down)
        {
            return;
        }
        if (Vector2.Distance(touch.position, start) > MoveTolerance)
        {
            down = false;
            return;
        }
        if (touch.phase == TouchPhase.Ended)
        {
            down = false;
            if (taps > 0 && (Time.time - lastTapTime > MaxDelayBetweenTaps || Vector2.Distance(start, firstTapPosition) > MoveTolerance))
            {
                taps = 0;
            }
            if (taps == 0)
            {
                firstTapPosition = start;
            }
            taps++;
            lastTapTime = Time.time;
            if (taps >= RequiredTaps)
            {
                taps = 0;
                Send(new TapGesture { Position = touch.position, StartPosition = start, Fingers = FingersOf(touch.fingerId) });
            }
        }
    }
}
