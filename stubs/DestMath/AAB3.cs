// Stand-in for Dest.Math: AAB3, an axis-aligned box in 3D given by its min and max corners.
using UnityEngine;

namespace Dest.Math
{
    public struct AAB3
    {
        public Vector3 Min;
        public Vector3 Max;

        public AAB3(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }
    }
}
