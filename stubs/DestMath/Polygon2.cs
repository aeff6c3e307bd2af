// Stand-in for Dest.Math: Polygon2, a closed polygon in 2D given by its vertices, with its edge
// directions kept by UpdateEdges.
using UnityEngine;

namespace Dest.Math
{
    public class Polygon2
    {
        Vector2[] vertices;
        Vector2[] edgeDirections;

        /// <summary>A polygon of vertexCount vertices, all at the origin until set.</summary>
        public Polygon2(int vertexCount)
        {
            vertices = new Vector2[vertexCount];
            edgeDirections = new Vector2[vertexCount];
        }

        public Vector2 this[int vertexIndex]
        {
            get { return vertices[vertexIndex]; }
            set { vertices[vertexIndex] = value; }
        }

        internal int VertexCount { get { return vertices.Length; } }

        /// <summary>Recomputes the unit direction of every edge (vertex i to vertex i + 1, the last
        /// closing back to the first) after vertices were set.</summary>
        public void UpdateEdges()
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector2 d = vertices[(i + 1) % vertices.Length] - vertices[i];
                float length = d.magnitude;
                edgeDirections[i] = length > 0 ? d / length : Vector2.zero;
            }
        }

        /// <summary>True when every turn from one edge to the next goes the same way; turns whose
        /// sine is within threshold of zero (straight on) are ignored. orientation is CCW for left
        /// turns, CW for right turns, None when the polygon is not convex or has no turn.</summary>
        public bool IsConvex(out Orientations orientation, float threshold = 1e-05f)
        {
            orientation = Orientations.None;
            int n = vertices.Length;
            if (n < 3)
            {
                return false;
            }
            int sign = 0;
            for (int i = 0; i < n; i++)
            {
                Vector2 e0 = edgeDirections[(i + n - 1) % n];
                Vector2 e1 = edgeDirections[i];
                float turn = e0.x * e1.y - e0.y * e1.x;
                if (Mathf.Abs(turn) <= threshold)
                {
                    continue;
                }
                int s = turn > 0 ? 1 : -1;
                if (sign != 0 && s != sign)
                {
                    return false;
                }
                sign = s;
            }
            if (sign == 0)
            {
                return false;
            }
            orientation = sign > 0 ? Orientations.CCW : Orientations.CW;
            return true;
        }

        /// <summary>The edge directions as last computed by UpdateEdges.</summary>
        internal Vector2 GetEdgeDirection(int index) { return edgeDirections[index]; }
    }
}
