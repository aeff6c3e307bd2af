// Stand-in for the Unity engine: Mesh, MeshFilter, Renderer and MeshRenderer. A mesh keeps its
// vertices and triangles; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];

        public Bounds bounds { get; set; }
        public int[] triangles { get; set; } = new int[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set { verts = (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void RecalculateBounds() { bounds = Bounds.Around(verts); }
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        Mesh m;

        /// <summary>The object's own mesh (made on first use, as in the engine).</summary>
        public Mesh mesh { get { if (m == null) m = new Mesh(); return m; } set { m = value; } }
        public Mesh sharedMesh { get { return m; } set { m = value; } }
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material((Shader)null) };

        public bool enabled { get; set; } = true;
        public Material material { get { return mats[0]; } set { mats[0] = value; } }
        public Material[] materials { get { return mats; } set { mats = value; } }

        /// <summary>A copy (Instantiate) has materials of its own, as the engine gives it on use.</summary>
        internal override Component CloneFor(GameObject g)
        {
            var c = (Renderer)base.CloneFor(g);
            c.mats = System.Array.ConvertAll(mats, m => m == null ? null : new Material(m));
            return c;
        }

        /// <summary>The world box of the object's mesh.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                return f != null && f.sharedMesh != null ? f.sharedMesh.bounds.ToWorld(transform) : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer { }
}
