// Stand-in for the Unity engine: Shader (found by name) and Material, which keeps its shader,
// colour, texture and named properties; SetPass makes it GL's drawing material.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        /// <summary>A copy of source: its name, shader, queue and properties.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return properties.TryGetValue("_MainTex", out object t) ? (Texture)t : null; } set { properties["_MainTex"] = value; } }

        public bool HasProperty(string name) { return properties.ContainsKey(name); }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return properties.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { return properties.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetInt(string name, int value) { properties[name] = value; }
        public int GetInt(string name) { return properties.TryGetValue(name, out object v) ? System.Convert.ToInt32(v) : 0; }

        /// <summary>GL draws with this material from now on (its colour, for the record of what is drawn).</summary>
        public bool SetPass(int pass)
        {
            GL.UseMaterial(this);
            return true;
        }
    }
}
