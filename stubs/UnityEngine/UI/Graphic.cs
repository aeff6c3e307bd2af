// Stand-in for the Unity engine: uGUI (UnityEngine.UI) Graphic, Image and Text, and RectMask2D.
// They draw nothing; graphics keep what they show and can be hit by the EventSystem's raycast,
// within the rectangles of the RectMask2D above them.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }

        /// <summary>Whether the screen point falls inside this graphic's rectangle, where the
        /// RectMask2D above it let it show.</summary>
        internal bool Contains(Vector2 screenPoint)
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
                if (t.GetComponent<RectMask2D>() != null && !Inside(t as RectTransform, screenPoint)) return false;
            return Inside(rectTransform, screenPoint);
        }

        static bool Inside(RectTransform rect, Vector2 screenPoint)
        {
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            return screenPoint.x >= corners[0].x && screenPoint.x <= corners[2].x
                && screenPoint.y >= corners[0].y && screenPoint.y <= corners[2].y;
        }
    }

    /// <summary>Clips the graphics under it to its rectangle (a scroll view's viewport).</summary>
    public class RectMask2D : MonoBehaviour
    {
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
}
