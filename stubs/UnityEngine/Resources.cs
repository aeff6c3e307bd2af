// Stand-in for the Unity engine: UnityEngine.Resources. A text asset is read from the program's
// Resources folder; anything else is a blank placeholder of the asked type, named after the path.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }


        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(EngineHost.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            // A path with no asset still yields a placeholder object here; Unity's Resources.Load
            // returns null for it.
            return Placeholder(type, Path.GetFileName(path));
        }

        static Object Placeholder(Type type, string name)
        {
            Object o;
            if (type == typeof(GameObject) || type == typeof(Object))
                using (EngineHost.AsAsset()) o = new GameObject(name);
            else if (type == typeof(Texture2D) || type == typeof(Texture))
                o = new Texture2D(2, 2);
            else if (type == typeof(Sprite))
                o = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (type == typeof(TextAsset))
                o = new TextAsset("");
            else
                o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// Frees nothing here, where Unity unloads the assets nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
