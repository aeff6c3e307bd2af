// Stand-in for the Unity engine: the runtime the engine itself would be. It keeps the scene, calls
// the scripts' lifecycle methods (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
// OnDisable, OnDestroy), steps coroutines, calls OnPostRender on the cameras' objects, keeps what
// the frame drew (GL and GUI) and destroys objects at the end of the frame. The Player (the host)
// drives it: Reset, RunFrame, and the input it feeds to Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly List<string> drawing = new List<string>();
        static int assetDepth;

        /// <summary>Where log lines go.</summary>
        public static TextWriter Output = Console.Out;
        /// <summary>Exceptions thrown by scripts, logged as in the engine and kept for a look.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>The folder Resources.Load reads text assets from.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>What the last frame drew (GL primitives, GUI labels), one readable line each.</summary>
        public static IReadOnlyList<string> Drawing { get { return drawing; } }

        internal static void Draw(string line) { drawing.Add(line); }

        internal static bool creatingAsset { get { return assetDepth > 0; } }

        /// <summary>While the returned scope lasts, new GameObjects are assets (prefabs), not in the scene.</summary>
        public static IDisposable AsAsset() { assetDepth++; return new Scope(); }

        sealed class Scope : IDisposable { public void Dispose() { assetDepth--; } }

        internal static void Write(string line) { Output.WriteLine(line); Output.Flush(); }

        internal static void Fault(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Exceptions.Add(e);
            Write("error: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        /// <summary>An empty scene at time 0, with persistentDataPath at the given folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject g in scene) g.destroyed = true;
            scene.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            drawing.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.Clear();
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Load();
        }

        /// <summary>Every object of the scene, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToArray(); }

        internal static void Register(GameObject g, bool tree = false)
        {
            g.inScene = true;
            scene.Add(g);
            if (!tree) return;
            foreach (Transform c in g.transform.children) Register(c.gameObject, true);
            if (g.transform.parent == null || g.transform.parent.gameObject.inScene)
                if (g.activeInHierarchy) ActivateTree(g);
        }

        internal static void HierarchyChanged(GameObject g, bool wasActive)
        {
            if (!g.inScene) return;
            bool now = g.activeInHierarchy;
            if (now && !wasActive) ActivateTree(g);
            else if (!now && wasActive) DeactivateTree(g);
        }

        static void ActivateTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) if (g.activeInHierarchy) Activate(c);
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
        }

        static void DeactivateTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) if (c is Behaviour b) Disable(b);
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
        }

        internal static void Activate(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                CallMessage(b, "Awake");
            }
            if (b.enabled && !b.enabledState && b.gameObject.activeInHierarchy)
            {
                b.enabledState = true;
                CallMessage(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enabledState) return;
            b.enabledState = false;
            if (!b.gameObject.activeInHierarchy) StopCoroutines(co => co.Owner == b);
            CallMessage(b, "OnDisable");
        }

        /// <summary>A parameterless method, or one whose single parameter takes the value.</summary>
        internal static MethodInfo FindMessage(Type type, string name, object value = null)
        {
            string key = type.FullName + "|" + name + "|" + (value == null ? "" : value.GetType().FullName);
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                    {
                        found = m;
                        if (ps.Length == (value == null ? 0 : 1)) break;
                    }
                }
            methodCache[key] = found;
            return found;
        }

        static void CallMessage(Behaviour b, string name)
        {
            if (!(b is MonoBehaviour)) return;
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Call((MonoBehaviour)b, m, null);
        }

        /// <summary>Calls a script method as the engine does: a thrown exception is logged and the
        /// frame goes on; a method that returns IEnumerator runs as a coroutine.</summary>
        public static object Call(Component target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(m.IsStatic ? null : target, args);
                if (result is IEnumerator routine && target is MonoBehaviour owner)
                {
                    StartCoroutine(owner, routine);
                    return null;
                }
                return result;
            }
            catch (Exception e)
            {
                Fault(e);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { Owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(which).ToArray())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Fault(e); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waitOn = y;
                co.yieldedFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, string phase)
        {
            object y = co.waitOn;
            if (y is WaitForEndOfFrame) return phase == "end";
            if (y is WaitForFixedUpdate) return phase == "fixed";
            if (phase != "update") return false;
            if (y is WaitForSeconds) return Time.time >= co.resumeAt - 1e-4f;
            if (y is Coroutine other) return other.done;
            if (y is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (y is AsyncOperation op) return op.isDone;
            return Time.frameCount > co.yieldedFrame;
        }

        static void RunCoroutines(string phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.Owner == null || !co.Owner.gameObject.activeInHierarchy) { StopCoroutines(c => c == co); continue; }
                if (Ready(co, phase)) Step(co);
            }
        }

        static MonoBehaviour[] Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in scene.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled) list.Add(mb);
            return list.ToArray();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Live())
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, message);
        }

        /// <summary>One frame: Start for new scripts, one fixed step, Update and coroutines,
        /// LateUpdate, rendering callbacks, OnGUI, end-of-frame coroutines, then destroys.</summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            drawing.Clear();
            GL.Reset();
            MonoBehaviour[] fresh;
            while ((fresh = Live().Where(mb => !mb.started).ToArray()).Length > 0)
                foreach (MonoBehaviour mb in fresh)
                {
                    mb.started = true;
                    CallMessage(mb, "Start");
                }
            // One FixedUpdate pass and one fixed-phase coroutine pass run every frame here,
            // whatever the time step. Unity runs FixedUpdate zero or more times a frame to keep
            // pace with its fixed timestep.
            Each("FixedUpdate");
            RunCoroutines("fixed");
            Each("Update");
            RunCoroutines("update");
            Each("LateUpdate");
            if (Render != null) Render();
            foreach (MonoBehaviour mb in Live())
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    // OnGUI is called once per script per frame here. Unity calls it several times
                    // a frame, once for each GUI event such as layout, repaint and input.
                    GUI.BeginOnGUI();
                    CallMessage(mb, "OnGUI");
                }
            RunCoroutines("end");
            // Queued destroys whose time has come happen only at the very end of the frame, after
            // OnGUI and the end-of-frame coroutines. Unity destroys them before rendering, so
            // OnPostRender and OnGUI here can still reach objects Unity would already have
            // removed.
            foreach (var pair in destroyQueue.ToArray())
                if (pair.Value <= Time.time + 1e-4f)
                {
                    destroyQueue.Remove(pair);
                    DestroyNow(pair.Key);
                }
            Input.EndFrame();
        }

        /// <summary>Rendering step of the frame: OnPostRender on the scripts of every enabled camera's
        /// active object.</summary>
        internal static Action Render = RenderCameras;

        static void RenderCameras()
        {
            foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                foreach (Component c in camera.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && camera.isActiveAndEnabled)
                        CallMessage(mb, "OnPostRender");
        }

        internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // A Transform matches neither of the first two branches and is only marked destroyed.
            // Unity refuses to destroy a Transform and logs an error instead.
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToArray()) DestroyComponent(c, g.inScene);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                scene.Remove(g);
                g.destroyed = true;
            }
            else if (obj is Component c && !(obj is Transform))
            {
                DestroyComponent(c, c.gameObject.inScene);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool inScene)
        {
            if (c is Behaviour b && inScene)
            {
                Disable(b);
                StopCoroutines(co => co.Owner == b);
                if (b.awoken) CallMessage(b, "OnDestroy");
            }
            c.destroyed = true;
        }
    }
}
