// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUIUtility, GUISkin, GUIStyle,
// GUIStyleState). Nothing is rendered: each label is recorded for the Player's `draw` as
// `GUI.Label (x, y, w, h) "text" RGBA(...)`, in GUI space (pixels from the top left), with the
// rotation GUIUtility.RotateAroundPivot has set. Skin and rotation start afresh for each OnGUI.
using System.Globalization;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle(Color textColor) { normal.textColor = textColor; }
    }

    /// <summary>The styles the GUI draws with (an Inspector asset).</summary>
    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle(new Color(0.9f, 0.9f, 0.9f, 1f));
    }

    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin { name = "Default" };
        static GUISkin current;
        static float angle;
        static Vector2 shift;

        public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

        /// <summary>Before each script's OnGUI: the default skin, no rotation.</summary>
        internal static void BeginOnGUI()
        {
            current = null;
            angle = 0;
            shift = Vector2.zero;
        }

        /// <summary>Turns the GUI space by degrees about a point: p -> R(p - pivot) + pivot after
        /// what was there.</summary>
        internal static void Rotate(float degrees, Vector2 pivot)
        {
            angle += degrees;
            shift = Turn(shift - pivot, degrees) + pivot;
        }

        static Vector2 Turn(Vector2 p, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector2(c * p.x - s * p.y, s * p.x + c * p.y);
        }

        public static void Label(Rect position, string text)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "GUI.Label ({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#}) \"{4}\" {5}",
                position.x, position.y, position.width, position.height, text, skin.label.normal.textColor);
            float a = angle % 360f;
            if (a < 0) a += 360f;
            if (a > 1e-3f && a < 360f - 1e-3f)
            {
                Vector2 c = Turn(new Vector2(position.x + position.width / 2, position.y + position.height / 2), angle) + shift;
                line += string.Format(CultureInfo.InvariantCulture, " rotated {0:0.#} about centre ({1:0.#}, {2:0.#})", a, c.x, c.y);
            }
            EngineHost.Draw(line);
        }
    }

    public static class GUIUtility
    {
        /// <summary>Rotates what the GUI draws next by angle degrees about pivotPoint (GUI space).</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.Rotate(angle, pivotPoint); }
    }
}
