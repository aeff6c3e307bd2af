// Stand-in for FingerGestures: FingerGestures, the manager behind the global finger events. The
// first subscription puts one "FingerGestures" GameObject in the scene (as the library does with
// its singleton); every frame it follows each finger of UnityEngine.Input: once a finger is more
// than DragTolerance pixels from where it went down it raises OnFingerDragBegin, then
// OnFingerDragMove at each move. Finger also names a finger of a gesture (Gesture.Fingers).
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    /// <summary>A finger of a gesture: Index is its finger id (UnityEngine.Touch.fingerId).</summary>
    public class Finger
    {
        public int Index;
    }

    /// <summary>fingerPos: where the finger went down.</summary>
    public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos);
    /// <summary>fingerPos: where the finger is now; delta: its move since the previous event.</summary>
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);

    static FingerDragBeginEventHandler dragBegin;
    static FingerDragMoveEventHandler dragMove;
    static FingerGestures instance;

    /// <summary>A finger starts a drag. In the same frame OnFingerDragMove follows with the move
    /// from where it went down.</summary>
    public static event FingerDragBeginEventHandler OnFingerDragBegin
    {
        add { EnsureInstance(); dragBegin += value; }
        remove { dragBegin -= value; }
    }

    /// <summary>A dragging finger moves.</summary>
    public static event FingerDragMoveEventHandler OnFingerDragMove
    {
        add { EnsureInstance(); dragMove += value; }
        remove { dragMove -= value; }
    }

    const float DragTolerance = 5f;

    sealed class FingerState
    {
        public bool down;
        public bool dragging;
        public Vector2 start;
        public Vector2 last;
    }

    readonly System.Collections.Generic.Dictionary<int, FingerState> fingers = new System.Collections.Generic.Dictionary<int, FingerState>();

    /// <summary>Puts the manager in the scene if it has none; the subscriptions of an earlier
    /// scene (whose manager went with it) are dropped.</summary>
    static void EnsureInstance()
    {
        if (instance == null || instance.gameObject == null)
        {
            dragBegin = null;
            dragMove = null;
            instance = new GameObject("FingerGestures").AddComponent<FingerGestures>();
        }
    }

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            FingerState f;
            if (!fingers.TryGetValue(touch.fingerId, out f))
            {
                f = fingers[touch.fingerId] = new FingerState();
            }
            if (touch.phase == TouchPhase.Began)
            {
                f.down = true;
                f.dragging = false;
                f.start = f.last = touch.position;
                continue;
            }
            if (!f.down)
            {
                continue;
            }
            if (!f.dragging && Vector2.Distance(touch.position, f.start) > DragTolerance)
            {
                f.dragging = true;
                if (dragBegin != null) dragBegin(touch.fingerId, f.start);
            }
            if (f.dragging && touch.position != f.last)
            {
                Vector2 delta = touch.position - f.last;
                f.last = touch.position;
                if (dragMove != null) dragMove(touch.fingerId, touch.position, delta);
            }
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                f.down = f.dragging = false;
            }
        }
    }
}
