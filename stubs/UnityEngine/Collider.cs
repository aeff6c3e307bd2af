// Stand-in for the Unity engine: Collider, BoxCollider and MeshCollider, the shapes raycasts and
// bounds use.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>The world box around the collider's local box.</summary>
        public override Bounds bounds { get { return new Bounds(center, size).ToWorld(transform); } }

        /// <summary>Added to an object with a mesh, the box fits the mesh's bounds.</summary>
        internal void FitToMesh()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
            {
                center = filter.sharedMesh.bounds.center;
                size = filter.sharedMesh.bounds.size;
            }
        }
    }

    public class MeshCollider : Collider
    {
        Mesh mesh;

        /// <summary>Physics settings kept as set; raycasts test the mesh's triangles.</summary>
        public bool convex { get; set; }
        public bool inflateMesh { get; set; }
        public float skinWidth { get; set; } = 0.01f;

        /// <summary>The collider's mesh: the object's MeshFilter mesh unless set.</summary>
        public Mesh sharedMesh
        {
            get { if (mesh == null && GetComponent<MeshFilter>() != null) mesh = GetComponent<MeshFilter>().sharedMesh; return mesh; }
            set { mesh = value; }
        }

        public override Bounds bounds { get { return sharedMesh != null ? sharedMesh.bounds.ToWorld(transform) : base.bounds; } }
    }
}
