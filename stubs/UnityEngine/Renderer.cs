// Stand-in for UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer (the Unity engine is not available here).
// They keep their materials, property blocks and settings; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        // Property blocks by material index (-1: the whole renderer). Runtime state: Instantiate
        // leaves the copy's own empty dictionary, as Unity does not copy property blocks.
        Dictionary<int, MaterialPropertyBlock> blocks = new Dictionary<int, MaterialPropertyBlock>();

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public Matrix4x4 localToWorldMatrix {
            get { return transform.localToWorldMatrix; }
        }

        public Material sharedMaterial {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set {
                Material[] materials = (Material[])m_Materials.Clone();
                if (materials.Length == 0)
                    materials = new Material[1];
                materials[0] = value;
                m_Materials = materials;
            }
        }

        /// <summary>A copy of the array of shared materials.</summary>
        public Material[] sharedMaterials {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>
        /// The first material, copied for this renderer on first access so changes stay on it.
        /// </summary>
        public Material material {
            get {
                if (m_Materials.Length == 0 || m_Materials[0] == null)
                    return null;
                if (m_Materials[0].owner != this)
                    sharedMaterial = Instance(m_Materials[0]);
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        /// <summary>
        /// All materials, each copied for this renderer on first access.
        /// </summary>
        public Material[] materials {
            get {
                Material[] own = (Material[])m_Materials.Clone();
                for (int i = 0; i < own.Length; i++) {
                    if (own[i] != null && own[i].owner != this)
                        own[i] = Instance(own[i]);
                }
                m_Materials = own;
                return (Material[])own.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Instance(Material shared)
        {
            Material copy = new Material(shared);
            copy.name = shared.name + " (Instance)";
            copy.owner = this;
            return copy;
        }

        /// <summary>Fills the block with this renderer's own (not per-material) values.</summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            MaterialPropertyBlock stored;
            if (blocks.TryGetValue(-1, out stored))
                properties.values.CopyFrom(stored.values);
            else
                properties.values.CopyFrom(new PropertyValues());
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            StoreBlock(-1, properties);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            StoreBlock(materialIndex, properties);
        }

        void StoreBlock(int index, MaterialPropertyBlock properties)
        {
            if (properties == null) {
                blocks.Remove(index);
                return;
            }
            MaterialPropertyBlock copy = new MaterialPropertyBlock();
            copy.values.CopyFrom(properties.values);
            blocks[index] = copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] m_Bones = new Transform[0];

        public Mesh sharedMesh { get; set; }

        /// <summary>A copy of the bone array.</summary>
        public Transform[] bones {
            get { return (Transform[])m_Bones.Clone(); }
            set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }

        /// <summary>Makes the given mesh a snapshot of the skinned mesh.</summary>
        public void BakeMesh(Mesh mesh)
        {
            mesh.subMeshCount = sharedMesh != null ? sharedMesh.subMeshCount : 1;
        }
    }
}
