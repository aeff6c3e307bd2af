// Stand-in for the Unity engine: UnityEngine.Transform, the hierarchy and the position, rotation and
// scale maths between local and world space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal virtual void CopyFrom(Transform src)
        {
            localPos = src.localPos;
            localRot = src.localRot;
            localScl = src.localScl;
        }

        /// <summary>Takes the place of another transform in the hierarchy (RectTransform for Transform).</summary>
        internal void TakeOver(Transform old)
        {
            CopyFrom(old);
            parentT = old.parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(old)] = this;
            foreach (Transform c in old.children) { c.parentT = this; children.Add(c); }
            old.children.Clear();
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 s = ParentScales();
                localScl = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            EngineHost.HierarchyChanged(gameObject, wasActive);
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        /// <summary>Whether this is p or lies under it.</summary>
        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentT)
                if (t == p) return true;
            return false;
        }

        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// This enumerates a copy of the children, so children reparented or added during a foreach
        /// do not change the loop. Unity's enumerator reads the live list by index, so it can skip
        /// or add children in that case.
        /// </summary>
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        /// <summary>Finds a child by name, or by a path of child names ("a/b").</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        Vector3 ToParent(Vector3 p) { return localPos + localRot * Vector3.Scale(localScl, p); }
        Vector3 FromParent(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = ToParent(p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 w) { return FromParent(parentT == null ? w : parentT.InverseTransformPoint(w)); }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return Vector3.Scale(localScl, ParentScales()); }
        }

        /// <summary>The scale the parents give along each local axis, as Unity reads it from the
        /// world matrix: the parents' map of the axis, seen along the axis in world space (a parent
        /// turned against its child and scaled unevenly scales another of the child's axes). The
        /// parents' own scale is read once.</summary>
        Vector3 ParentScales()
        {
            if (parentT == null) return Vector3.one;
            Vector3 ps = parentT.lossyScale;
            if (localRot.Equals(Quaternion.identity) || (ps.x == ps.y && ps.y == ps.z)) return ps;
            return new Vector3(MappedScale(Vector3.right), MappedScale(Vector3.up), MappedScale(Vector3.forward));
        }

        float MappedScale(Vector3 axis)
        {
            Vector3 mapped = parentT.TransformPoint(localRot * axis) - parentT.TransformPoint(Vector3.zero);
            return Vector3.Dot(Quaternion.Inverse(rotation) * mapped, axis);
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
