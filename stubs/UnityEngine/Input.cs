// Stand-in for the Unity engine: UnityEngine.Input. The Player's touch and key commands set it; one
// finger is both the mouse and touch 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        LeftControl, RightControl, LeftShift, RightShift, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static Vector2 pointer;
        static Vector2 lastPointer;
        static bool held, down, up, touching;
        static TouchPhase phase;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        internal static void Clear()
        {
            held = down = up = touching = false;
            pointer = lastPointer = Vector2.zero;
            keysDown.Clear();
        }

        /// <summary>The finger touches the screen at (x, y) in pixels, from the bottom left.</summary>
        public static void Press(float x, float y)
        {
            pointer = lastPointer = new Vector2(x, y);
            held = down = touching = true;
            phase = TouchPhase.Began;
        }

        /// <summary>The finger (or the mouse) moves to (x, y).</summary>
        public static void Move(float x, float y)
        {
            lastPointer = pointer;
            pointer = new Vector2(x, y);
            if (held && !down) phase = TouchPhase.Moved;
        }

        /// <summary>The finger leaves the screen at (x, y).</summary>
        public static void Release(float x, float y)
        {
            lastPointer = pointer;
            pointer = new Vector2(x, y);
            held = false;
            up = true;
            phase = TouchPhase.Ended;
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
            lastPointer = pointer;
            if (!held) touching = false;
            else phase = TouchPhase.Stationary;
        }

        public static Vector3 mousePosition { get { return new Vector3(pointer.x, pointer.y, 0); } }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static int touchCount { get { return touching ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new System.ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0, position = pointer, deltaPosition = pointer - lastPointer, phase = phase, tapCount = 1 };
        }
    }
}
