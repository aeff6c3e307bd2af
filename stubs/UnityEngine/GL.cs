// Stand-in for the Unity engine: UnityEngine.GL, immediate-mode drawing. Nothing is rendered: each
// primitive is recorded for the Player's `draw` as "GL LINES (x, y, z)-(x, y, z) RGBA(...)", in the
// colour of the last GL.Color, or of the material of the last SetPass.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class GL
    {
        public const int TRIANGLES = 4;
        public const int TRIANGLE_STRIP = 5;
        public const int QUADS = 7;
        public const int LINES = 1;
        public const int LINE_STRIP = 2;

        static int mode = -1;
        static int matrixDepth;
        static Color color = UnityEngine.Color.white;
        static readonly List<Vector3> vertices = new List<Vector3>();

        /// <summary>Starts a frame's drawing: no material, white, nothing begun.</summary>
        internal static void Reset()
        {
            mode = -1;
            matrixDepth = 0;
            color = UnityEngine.Color.white;
            vertices.Clear();
        }

        /// <summary>The material's pass is now used: its colour is the drawing colour.</summary>
        internal static void UseMaterial(Material material) { color = material.color; }

        public static void PushMatrix() { matrixDepth++; }

        public static void PopMatrix()
        {
            if (matrixDepth > 0) matrixDepth--;
        }

        public static void Begin(int mode)
        {
            GL.mode = mode;
            vertices.Clear();
        }

        public static void Color(Color c) { color = c; }

        public static void Vertex3(float x, float y, float z) { Vertex(new Vector3(x, y, z)); }

        public static void Vertex(Vector3 v)
        {
            vertices.Add(v);
            int n = mode == LINES ? 2 : mode == TRIANGLES ? 3 : mode == QUADS ? 4 : 0;
            if (n > 0 && vertices.Count == n)
            {
                Record(vertices);
                vertices.Clear();
            }
        }

        public static void End()
        {
            if ((mode == LINE_STRIP || mode == TRIANGLE_STRIP) && vertices.Count > 1) Record(vertices);
            vertices.Clear();
            mode = -1;
        }

        static string Name(int m)
        {
            switch (m)
            {
                case LINES: return "LINES";
                case LINE_STRIP: return "LINE_STRIP";
                case TRIANGLES: return "TRIANGLES";
                case TRIANGLE_STRIP: return "TRIANGLE_STRIP";
                default: return "QUADS";
            }
        }

        static void Record(List<Vector3> points)
        {
            string shape = string.Join("-", points.Select(p => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", p.x, p.y, p.z)));
            EngineHost.Draw("GL " + Name(mode) + " " + shape + " " + color);
        }
    }
}
