// Stand-in for the Unity engine: UnityEngine.GameObject, its components, activation, lookups by
// name and tag, and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        bool active = true;

        /// <summary>
        /// Any string is stored as the tag here; in Unity, setting a tag that is not defined in the
        /// project throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            inScene = !EngineHost.creatingAsset;
            bool rect = components.Contains(typeof(RectTransform));
            AttachComponent(rect ? new RectTransform() : new Transform());
            if (inScene) EngineHost.Register(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            EngineHost.HierarchyChanged(this, before);
        }

        public bool CompareTag(string t) { return tag == t; }

        internal void AttachComponent(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        /// <summary>Puts a RectTransform where the plain Transform was, keeping place and children.</summary>
        internal RectTransform ToRectTransform()
        {
            Transform old = transform;
            var rt = new RectTransform();
            rt.go = this;
            rt.TakeOver(old);
            components[0] = rt;
            return rt;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
                return transform as RectTransform ?? ToRectTransform();
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (c is BoxCollider box) box.FitToMesh();
            if (inScene && activeInHierarchy) EngineHost.Activate(c);
            return c;
        }

        IEnumerable<Component> Live() { return components.Where(c => !c.destroyed); }

        public T GetComponent<T>() { return Live().OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            found.AddRange(g.Live().OfType<T>());
            foreach (Transform child in g.transform.children.ToArray())
                Collect(child.gameObject, includeInactive, found);
        }

        /// <summary>Finds an active object by name, or by a path from a root ("a/b").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                string first = path.Split('/')[0];
                foreach (GameObject root in EngineHost.SceneObjects().Where(g => g.transform.parent == null && g.name == first))
                {
                    Transform t = path.Length == first.Length ? root.transform : root.transform.Find(path.Substring(first.Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return EngineHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>Calls the method of that name on every script of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var mb in Live().OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = EngineHost.FindMessage(mb.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                EngineHost.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>A copy of a GameObject and its children: components copied, references inside the
        /// copied tree pointed at the copies, then placed under parent and activated.</summary>
        internal static GameObject CloneTree(GameObject src, Transform parent, string name)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneNode(src, map);
            copy.name = name;
            foreach (var pair in map)
                if (pair.Value is Component c) c.Remap(map);
            if (parent != null) copy.transform.SetParent(parent, false);
            EngineHost.Register(copy, true);
            return copy;
        }

        static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g;
            using (EngineHost.AsAsset())
                g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.tag = src.tag;
            g.layer = src.layer;
            g.active = src.active;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyFrom(src.transform);
            foreach (Component c in src.Live().Skip(1))
            {
                Component cc = c.CloneFor(g);
                g.AttachComponent(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                GameObject cg = CloneNode(child.gameObject, map);
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }
    }
}
