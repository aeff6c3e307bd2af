// Stand-in for the Gaia drawing engine: GaiaPoint, a point of the measured plan (X, Y in plan
// units), and its conversion to the engine's 3D space (ToVector3: the plan's Y is the world's z).
using UnityEngine;

namespace GaiaDrawingEnginee
{
    public struct GaiaPoint
    {
        public float X;
        public float Y;
    }

    public static class GaiaPointExtensions
    {
        public static Vector3 ToVector3(this GaiaPoint point)
        {
            return new Vector3(point.X, 0, point.Y);
        }
    }
}
