// Stand-in for the Unity engine: UnityEngine.Bounds, an axis-aligned box.
namespace UnityEngine
{
    /// <summary>
    /// Keeps an axis-aligned box as centre and half-size; unlike Unity's Bounds it has no extents
    /// property, Contains or Intersects, and adds Around and ToWorld, which the colliders use.
    /// </summary>
    public struct Bounds
    {
        Vector3 c;
        Vector3 e;

        public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }

        public Vector3 center { get { return c; } set { c = value; } }
        public Vector3 size { get { return e * 2f; } set { e = value * 0.5f; } }
        public Vector3 min { get { return c - e; } }
        public Vector3 max { get { return c + e; } }

        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
            c = (lo + hi) * 0.5f;
            e = (hi - lo) * 0.5f;
        }

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        /// <summary>The box around the given points.</summary>
        internal static Bounds Around(System.Collections.Generic.IEnumerable<Vector3> points)
        {
            bool first = true;
            var b = new Bounds();
            foreach (Vector3 p in points)
            {
                if (first) { b = new Bounds(p, Vector3.zero); first = false; }
                else b.Encapsulate(p);
            }
            return b;
        }

        /// <summary>This local box, moved into world space by the transform.</summary>
        internal Bounds ToWorld(Transform t)
        {
            var corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
                corners[i] = t.TransformPoint(new Vector3(
                    (i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
            return Around(corners);
        }

        public override string ToString() { return "Center: " + c + ", Extents: " + e; }
    }
}
