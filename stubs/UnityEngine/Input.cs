// Stand-in for the Unity engine: UnityEngine.Input. The Player's touch and key commands set it; up
// to two fingers touch the screen, and finger 0 is also the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        UpArrow, DownArrow, RightArrow, LeftArrow,
        A, D, S, W
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>One finger: where it is.</summary>
        sealed class Finger
        {
            public Vector2 pointer;
            public bool held, down, up, touching;
            public TouchPhase phase;
        }

        static readonly Finger[] fingers = { new Finger(), new Finger() };
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        internal static void Clear()
        {
            for (int i = 0; i < fingers.Length; i++) fingers[i] = new Finger();
            keysDown.Clear();
        }

        /// <summary>The finger touches the screen at (x, y) in pixels, from the bottom left.</summary>
        public static void Press(float x, float y) { Press(0, x, y); }

        /// <summary>The finger (or the mouse) moves to (x, y).</summary>
        public static void Move(float x, float y) { Move(0, x, y); }

        /// <summary>The finger leaves the screen at (x, y).</summary>
        public static void Release(float x, float y) { Release(0, x, y); }

        /// <summary>Finger 0 or 1 touches the screen at (x, y).</summary>
        public static void Press(int finger, float x, float y)
        {
            Finger f = fingers[finger];
            f.pointer = new Vector2(x, y);
            f.held = f.down = f.touching = true;
            f.phase = TouchPhase.Began;
        }

        /// <summary>Finger 0 or 1 moves to (x, y).</summary>
        public static void Move(int finger, float x, float y)
        {
            Finger f = fingers[finger];
            f.pointer = new Vector2(x, y);
            if (f.held && !f.down) f.phase = TouchPhase.Moved;
        }

        /// <summary>Finger 0 or 1 leaves the screen at (x, y).</summary>
        public static void Release(int finger, float x, float y)
        {
            Finger f = fingers[finger];
            f.pointer = new Vector2(x, y);
            f.held = false;
            f.up = true;
            f.phase = TouchPhase.Ended;
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            keysDown.Clear();
            foreach (Finger f in fingers)
            {
                f.down = f.up = false;
                if (!f.held) f.touching = false;
                else f.phase = TouchPhase.Stationary;
            }
        }

        public static Vector3 mousePosition { get { return new Vector3(fingers[0].pointer.x, fingers[0].pointer.y, 0); } }
        public static bool GetMouseButton(int button) { return button == 0 && fingers[0].held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && fingers[0].down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && fingers[0].up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Fingers down, and those released this frame.</summary>
        public static int touchCount
        {
            get
            {
                int n = 0;
                foreach (Finger f in fingers) if (f.touching) n++;
                return n;
            }
        }

        /// <summary>The index-th touching finger, in finger order.</summary>
        public static Touch GetTouch(int index)
        {
            for (int id = 0; id < fingers.Length; id++)
            {
                Finger f = fingers[id];
                if (!f.touching) continue;
                if (index-- > 0) continue;
                return new Touch { fingerId = id, position = f.pointer, phase = f.phase };
            }
            throw new System.ArgumentException("Index out of bounds.");
        }
    }
}
