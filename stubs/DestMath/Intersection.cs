// Stand-in for Dest.Math: Intersection, separating-axis tests between oriented boxes in 3D and
// between convex polygons in 2D. Touching shapes count as intersecting.
using UnityEngine;

namespace Dest.Math
{
    public static class Intersection
    {
        /// <summary>Above this |cos| two box axes are taken as parallel, and the edge-edge axes
        /// (their cross products) are skipped as degenerate.</summary>
        const float ParallelCutoff = 1f - 1e-6f;

        /// <summary>True when the two oriented boxes overlap: no separating axis among the three
        /// face axes of each box and the nine cross products of an axis of one with an axis of
        /// the other.</summary>
        public static bool TestBox3Box3(ref Box3 box0, ref Box3 box1)
        {
            Vector3[] a = { box0.Axis0, box0.Axis1, box0.Axis2 };
            Vector3[] b = { box1.Axis0, box1.Axis1, box1.Axis2 };
            float[] ea = { box0.Extents.x, box0.Extents.y, box0.Extents.z };
            float[] eb = { box1.Extents.x, box1.Extents.y, box1.Extents.z };
            Vector3 d = box1.Center - box0.Center;

            float[,] c = new float[3, 3];
            float[,] absC = new float[3, 3];
            float[] ad = new float[3];
            bool parallelPair = false;
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    c[i, j] = Vector3.Dot(a[i], b[j]);
                    absC[i, j] = Mathf.Abs(c[i, j]);
                    if (absC[i, j] > ParallelCutoff)
                    {
                        parallelPair = true;
                    }
                }
                ad[i] = Vector3.Dot(a[i], d);
            }

            // Face axes of box0.
            for (int i = 0; i < 3; i++)
            {
                float r1 = eb[0] * absC[i, 0] + eb[1] * absC[i, 1] + eb[2] * absC[i, 2];
                if (Mathf.Abs(ad[i]) > ea[i] + r1)
                {
                    return false;
                }
            }
            // Face axes of box1.
            for (int j = 0; j < 3; j++)
            {
                float r0 = ea[0] * absC[0, j] + ea[1] * absC[1, j] + ea[2] * absC[2, j];
                if (Mathf.Abs(Vector3.Dot(b[j], d)) > r0 + eb[j])
                {
                    return false;
                }
            }
            if (parallelPair)
            {
                return true;
            }
            // Axes a[i] x b[j].
            for (int i = 0; i < 3; i++)
            {
                int i1 = (i + 1) % 3, i2 = (i + 2) % 3;
                for (int j = 0; j < 3; j++)
                {
                    int j1 = (j + 1) % 3, j2 = (j + 2) % 3;
                    float r = Mathf.Abs(ad[i2] * c[i1, j] - ad[i1] * c[i2, j]);
                    float r0 = ea[i1] * absC[i2, j] + ea[i2] * absC[i1, j];
                    float r1 = eb[j1] * absC[i, j2] + eb[j2] * absC[i, j1];
                    if (r > r0 + r1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>True when the two convex polygons overlap: their projections overlap on the
        /// normal of every edge of both (edges as last computed by UpdateEdges).</summary>
        public static bool TestConvexPolygon2ConvexPolygon2(Polygon2 polygon0, Polygon2 polygon1)
        {
            return !HasSeparatingEdge(polygon0, polygon1) && !HasSeparatingEdge(polygon1, polygon0);
        }

        static bool HasSeparatingEdge(Polygon2 edges, Polygon2 other)
        {
            for (int i = 0; i < edges.VertexCount; i++)
            {
                Vector2 dir = edges.GetEdgeDirection(i);
                Vector2 normal = new Vector2(dir.y, -dir.x);
                float min0, max0, min1, max1;
                Project(edges, normal, out min0, out max0);
                Project(other, normal, out min1, out max1);
                if (max0 < min1 || max1 < min0)
                {
                    return true;
                }
            }
            return false;
        }

        static void Project(Polygon2 polygon, Vector2 axis, out float min, out float max)
        {
            min = float.PositiveInfinity;
            max = float.NegativeInfinity;
            for (int i = 0; i < polygon.VertexCount; i++)
            {
                Vector2 v = polygon[i];
                float p = v.x * axis.x + v.y * axis.y;
                if (p < min) min = p;
                if (p > max) max = p;
            }
        }
    }
}
