// Stand-in for FingerGestures: PinchRecognizer, two fingers whose distance changes by more than
// MinDistance pixels. Sends "OnPinch" (PinchGesture): Started when the change passes MinDistance,
// Updated with each change of the distance (Delta; the first one carrying the change since the
// second finger came), Ended when a finger lifts.
using UnityEngine;

public class PinchRecognizer : GestureRecognizer
{
    public float MinDistance = 5f;

    bool tracking;
    bool pinching;
    float startGap;
    float lastGap;
    Vector2 startCenter;
    Vector2 lastCenter;
    int finger0, finger1;

    public PinchRecognizer() : base("OnPinch") { }

    void OnDisable()
    {
        tracking = pinching = false;
    }

    void Update()
    {
        if (Input.touchCount != 2)
        {
            if (pinching)
            {
                Send(new PinchGesture { Phase = ContinuousGesturePhase.Ended, Position = lastCenter, StartPosition = startCenter, Fingers = FingersOf(finger0, finger1) });
            }
            tracking = pinching = false;
            return;
        }
        Touch t0 = Input.GetTouch(0);
        Touch t1 = Input.GetTouch(1);
        float gap = Vector2.Distance(t0.position, t1.position);
        Vector2 center = (t0.position + t1.position) * 0.5f;
        if (!tracking)
        {
            tracking = true;
            startGap = lastGap = gap;
            startCenter = lastCenter = center;
            finger0 = t0.fingerId;
            finger1 = t1.fingerId;
        }
        if (!pinching && Mathf.Abs(gap - startGap) > MinDistance)
        {
            pinching = true;
            Send(new PinchGesture { Phase = ContinuousGesturePhase.Started, Position = startCenter, StartPosition = startCenter, Fingers = FingersOf(finger0, finger1) });
        }
        if (pinching && gap != lastGap)
        {
            Send(new PinchGesture { Phase = ContinuousGesturePhase.Updated, Position = center, StartPosition = startCenter, Fingers = FingersOf(finger0, finger1), Delta = gap - lastGap });
            lastGap = gap;
            lastCenter = center;
        }
        bool lifted = t0.phase == TouchPhase.Ended || t0.phase == TouchPhase.Canceled || t1.phase == TouchPhase.Ended || t1.phase == TouchPhase.Canceled;
        if (lifted)
        {
            if (pinching)
            {
                Send(new PinchGesture { Phase = ContinuousGesturePhase.Ended, Position = center, StartPosition = startCenter, Fingers = FingersOf(finger0, finger1) });
            }
            tracking = pinching = false;
        }
    }
}
