// Stand-in for UnityEngine.Mesh and MeshFilter (the Unity engine is not available here).
// A mesh holds no geometry here, only its sub-mesh count.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        // The filter this mesh was copied for by MeshFilter.mesh (null for a shared one).
        internal MeshFilter owner;

        public int subMeshCount { get; set; } = 1;

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name;
            copy.subMeshCount = subMeshCount;
            return copy;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// This filter's own copy of its mesh, made on first access (a new mesh if it has none).
        /// </summary>
        public Mesh mesh {
            get {
                if (sharedMesh == null || sharedMesh.owner != this) {
                    Mesh copy = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
                    copy.owner = this;
                    sharedMesh = copy;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }
}
