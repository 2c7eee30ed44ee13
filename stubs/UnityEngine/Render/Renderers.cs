// Stand-in for UnityEngine's Renderer, MeshRenderer and SkinnedMeshRenderer (engine stand-in; not Unity).
using System.Collections.Generic;

namespace UnityEngine
{
    // Draws nothing; keeps its materials. A renderer with none makes one on first ask.
    // Reading material(s) gives this renderer its own copies first, as Unity does.
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        int m_InstancedFor; // instance id of the renderer that owns copies; a clone has another id

        public bool enabled { get; set; } = true;

        void EnsureSlot()
        {
            if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1];
            if (m_Materials[0] == null) m_Materials[0] = new Material(Shader.Find("Standard")) { name = "Default-Material" };
        }

        void EnsureInstanced()
        {
            EnsureSlot();
            if (m_InstancedFor == GetInstanceID()) return;
            Material[] copy = new Material[m_Materials.Length];
            for (int i = 0; i < copy.Length; i++)
                copy[i] = m_Materials[i] == null ? null : new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            m_Materials = copy;
            m_InstancedFor = GetInstanceID();
        }

        public Material sharedMaterial
        {
            // Unity gives null for a renderer with no materials; here a default material is made
            // and kept.
            get { EnsureSlot(); return m_Materials[0]; }
            set { SetFirst(value); m_InstancedFor = 0; }
        }

        public Material material
        {
            get { EnsureInstanced(); return m_Materials[0]; }
        }

        public Material[] sharedMaterials
        {
            get { EnsureSlot(); return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_InstancedFor = 0; }
        }

        public Material[] materials
        {
            get { EnsureInstanced(); return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_InstancedFor = GetInstanceID(); }
        }

        void SetFirst(Material m)
        {
            if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1];
            else m_Materials = (Material[])m_Materials.Clone();
            m_Materials[0] = m;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> m_BlendShapes = new Dictionary<int, float>();

        /// <summary>
        /// Get-only and never set here, so it always reads null; Unity lets the mesh be assigned.
        /// </summary>
        public Mesh sharedMesh { get; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }

        public float GetBlendShapeWeight(int index) { float w; return m_BlendShapes.TryGetValue(index, out w) ? w : 0f; }
        public void SetBlendShapeWeight(int index, float value) { m_BlendShapes[index] = value; }
    }
}
