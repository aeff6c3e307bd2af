// Stand-in for the Unity engine: uGUI (UnityEngine.UI) Graphic, Image and Text. They draw nothing;
// they keep what they show and can be hit by the EventSystem's raycast.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }

        /// <summary>Whether the screen point falls inside this graphic's rectangle.</summary>
        internal bool Contains(Vector2 screenPoint)
        {
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            return screenPoint.x >= corners[0].x && screenPoint.x <= corners[2].x
                && screenPoint.y >= corners[0].y && screenPoint.y <= corners[2].y;
        }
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
