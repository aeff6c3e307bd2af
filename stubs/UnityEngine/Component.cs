// Stand-in for the Unity engine: UnityEngine.Component, Behaviour and MonoBehaviour (enabled state,
// coroutines), and how a component is copied by Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Component).Assembly; }

        /// <summary>Engine components copy their whole state; scripts start fresh and take their
        /// serialized fields (public or [SerializeField]), as a scene copy does.</summary>
        internal virtual Component CloneFor(GameObject g)
        {
            Component c;
            if (IsEngineType(GetType()))
            {
                c = (Component)MemberwiseClone();
                c.Renew();
            }
            else
            {
                c = (Component)Activator.CreateInstance(GetType(), true);
                foreach (FieldInfo f in SerializedFields(GetType()))
                    f.SetValue(c, CopyValue(f.GetValue(this)));
            }
            c.go = g;
            return c;
        }

        static object CopyValue(object v)
        {
            if (v is Array a && !(v is string)) return a.Clone();
            if (v is IList l && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in l) copy.Add(o);
                return copy;
            }
            // An object of a plain serializable class is handed over as the same reference here,
            // so the original and the copy share it. Unity's Instantiate instead gives the copy
            // its own object with the same field values.
            return v;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && !IsEngineType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                        yield return f;
        }

        static IEnumerable<FieldInfo> EngineFields(Type t)
        {
            for (; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != "go") yield return f;
        }

        /// <summary>Points references to objects of the copied tree at their copies.</summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            IEnumerable<FieldInfo> fields = IsEngineType(GetType()) ? EngineFields(GetType()) : SerializedFields(GetType());
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(this);
                if (v is Object o)
                {
                    if (map.TryGetValue(o, out Object m)) f.SetValue(this, m);
                }
                else if (v is IList list && !(v is string) && !f.IsInitOnly)
                {
                    for (int i = 0; i < list.Count; i++)
                        if (list[i] is Object e && map.TryGetValue(e, out Object m)) list[i] = m;
                }
            }
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool awoken;
        internal bool enabledState;
        internal bool started;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (go == null || !go.inScene || !go.activeInHierarchy) return;
                if (value) EngineHost.Activate(this);
                else EngineHost.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && go.activeInHierarchy; } }

        internal override Component CloneFor(GameObject g)
        {
            var c = (Behaviour)base.CloneFor(g);
            c.enabledFlag = enabledFlag;
            c.awoken = c.enabledState = c.started = false;
            return c;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
    }
}
