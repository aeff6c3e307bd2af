// Stand-in for the Unity engine: Ray, RaycastHit and Physics raycasts against the scene's active
// box and mesh colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 o;
        Vector3 d;

        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }

        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = value.normalized; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled) continue;
                // Only box and mesh colliders can be hit here; any other collider gives no
                // distance and is skipped, while Unity tests every collider shape.
                float? t = c is BoxCollider box ? HitBox(box, ray) : c is MeshCollider mesh ? HitMesh(mesh, ray) : null;
                if (t.HasValue && t.Value <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(t.Value), distance = t.Value });
            }
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance);
        }

        /// <summary>Distance along the ray to the box (slab test), which stands in the world as the
        /// engine places it: the object's rotation, its size times the object's scale (a scale of
        /// 0 flattens it to a rectangle).</summary>
        static float? HitBox(BoxCollider box, Ray ray)
        {
            Transform t = box.transform;
            Vector3 c = t.TransformPoint(box.center), scale = t.lossyScale;
            Vector3[] axes = { t.rotation * Vector3.right, t.rotation * Vector3.up, t.rotation * Vector3.forward };
            float[] half = { Math.Abs(scale.x * box.size.x) / 2, Math.Abs(scale.y * box.size.y) / 2, Math.Abs(scale.z * box.size.z) / 2 };
            float enter = 0, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(ray.origin - c, axes[i]), d = Vector3.Dot(ray.direction, axes[i]);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < -half[i] || o > half[i]) return null;
                    continue;
                }
                float a = (-half[i] - o) / d, b = (half[i] - o) / d;
                enter = Math.Max(enter, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }
            if (enter > exit) return null;
            // enter starts at 0, so a ray whose origin lies inside the box hits it at distance 0;
            // in Unity a ray does not hit a collider it starts inside.
            return enter;
        }

        /// <summary>Distance along the ray to the nearest triangle of the mesh (Möller-Trumbore).</summary>
        static float? HitMesh(MeshCollider collider, Ray ray)
        {
            Mesh mesh = collider.sharedMesh;
            if (mesh == null) return null;
            Vector3[] v = mesh.vertices;
            int[] tri = mesh.triangles;
            for (int i = 0; i < v.Length; i++) v[i] = collider.transform.TransformPoint(v[i]);
            float? best = null;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a;
                Vector3 p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                // Triangles count from both sides, since only the size of det is tested; Unity's
                // mesh raycasts skip back faces by default.
                if (Math.Abs(det) < 1e-9f) continue;
                Vector3 s = ray.origin - a;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0 || u > 1) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(ray.direction, q) / det;
                if (w < 0 || u + w > 1) continue;
                float dist = Vector3.Dot(e2, q) / det;
                if (dist >= 0 && (best == null || dist < best)) best = dist;
            }
            return best;
        }
    }
}
