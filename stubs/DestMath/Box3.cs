// Stand-in for Dest.Math: Box3, an oriented box in 3D (centre, three unit axes, half sizes along
// them). The default box has zero axes and zero extents.
using UnityEngine;

namespace Dest.Math
{
    public struct Box3
    {
        public Vector3 Center;
        public Vector3 Axis0;
        public Vector3 Axis1;
        public Vector3 Axis2;
        public Vector3 Extents;

        /// <summary>The box covering the axis-aligned box: world axes, half its size.</summary>
        public Box3(AAB3 box)
        {
            Center = (box.Min + box.Max) * 0.5f;
            Axis0 = Vector3.right;
            Axis1 = Vector3.up;
            Axis2 = Vector3.forward;
            Extents = (box.Max - box.Min) * 0.5f;
        }

        /// <summary>True when the point lies inside the box or on its boundary.</summary>
        public bool Contains(Vector3 point)
        {
            Vector3 diff = point - Center;
            return Mathf.Abs(Vector3.Dot(diff, Axis0)) <= Extents.x
                && Mathf.Abs(Vector3.Dot(diff, Axis1)) <= Extents.y
                && Mathf.Abs(Vector3.Dot(diff, Axis2)) <= Extents.z;
        }
    }
}
