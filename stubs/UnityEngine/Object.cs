// Stand-in for the Unity engine: UnityEngineHost.Object, the base of everything in the scene. A destroyed
// object compares equal to null, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Copies an object; for a GameObject or a component, its whole GameObject with
        /// children, placed in the scene.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // The copy is made field by field, so arrays, lists and other referenced objects
                // stay shared with the original; Unity builds the copy through serialization,
                // which gives serialized collections of their own.
                Object copy = (Object)original.MemberwiseClone();
                copy.Renew();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject made = GameObject.CloneTree(go, parent, go.name + "(Clone)");
            if (original is GameObject) return made;
            int index = go.components.IndexOf((Component)original);
            return made.components[index];
        }

        internal void Renew()
        {
            destroyed = false;
            id = ++nextId;
        }

        /// <summary>Destroys at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineHost.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject g in EngineHost.SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (g is T gt) found.Add(gt);
                foreach (Component c in g.components)
                    if (c is T ct && (!(c is Behaviour b) || b.enabled)) found.Add(ct);
            }
            return found.ToArray();
        }
    }
}
