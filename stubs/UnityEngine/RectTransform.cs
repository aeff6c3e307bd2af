// Stand-in for the Unity engine: UnityEngine.RectTransform. The rectangle follows from the anchors,
// the size delta and the parent's rectangle (the screen for a root canvas); the local position is
// kept as on a Transform and anchoredPosition is measured from the anchors.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }

        Vector2 aMin = new Vector2(0.5f, 0.5f);
        Vector2 aMax = new Vector2(0.5f, 0.5f);
        Vector2 piv = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>A copy (Instantiate) keeps the anchors, pivot and size as well.</summary>
        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            var r = src as RectTransform;
            if (r == null) return;
            aMin = r.aMin;
            aMax = r.aMax;
            piv = r.piv;
            sizeDelta = r.sizeDelta;
        }

        public Vector2 anchorMin { get { return aMin; } set { Vector2 p = anchoredPosition; aMin = value; anchoredPosition = p; } }
        public Vector2 anchorMax { get { return aMax; } set { Vector2 p = anchoredPosition; aMax = value; anchoredPosition = p; } }

        Rect ParentRect
        {
            get
            {
                var p = parent as RectTransform;
                return p != null ? p.rect : new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
            }
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                float w = pr.width * (aMax.x - aMin.x) + sizeDelta.x;
                float h = pr.height * (aMax.y - aMin.y) + sizeDelta.y;
                return new Rect(-piv.x * w, -piv.y * h, w, h);
            }
        }

        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(pr.x + pr.width * (aMin.x + (aMax.x - aMin.x) * piv.x),
                                   pr.y + pr.height * (aMin.y + (aMax.y - aMin.y) * piv.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 lp = localPosition; return new Vector2(lp.x, lp.y) - AnchorReference; }
            set { Vector2 r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }

        /// <summary>Anchors this rectangle to one edge of its parent, inset by inset, size long.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float a = end ? 1 : 0;
            Vector2 p = anchoredPosition;
            if (axis == 0) { aMin.x = aMax.x = a; sizeDelta.x = size; }
            else { aMin.y = aMax.y = a; sizeDelta.y = size; }
            float pv = axis == 0 ? piv.x : piv.y;
            float pos = end ? -inset - size * (1 - pv) : inset + size * pv;
            if (axis == 0) p.x = pos; else p.y = pos;
            anchoredPosition = p;
        }

        /// <summary>The rectangle's world-space corners: bottom left, top left, top right, bottom right.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
