// Stand-in for FingerGestures: GestureRecognizer, the base of the recognizer components. Each reads
// the fingers from UnityEngine.Input every frame while enabled and, on a recognized gesture, sends
// its event message (EventMessageName) with the gesture to the scripts of its own GameObject.
using System.Collections.Generic;
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
    /// <summary>The message sent on a gesture, e.g. "OnTap"; the handler takes the gesture.</summary>
    public string EventMessageName;

    protected GestureRecognizer(string eventMessageName)
    {
        EventMessageName = eventMessageName;
    }

    protected static List<FingerGestures.Finger> FingersOf(params int[] fingerIds)
    {
        var fingers = new List<FingerGestures.Finger>();
        foreach (int id in fingerIds) fingers.Add(new FingerGestures.Finger { Index = id });
        return fingers;
    }

    protected void Send(Gesture gesture)
    {
        gameObject.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
    }
}
