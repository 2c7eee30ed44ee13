// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter (engine stand-in; not Unity).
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
        public int sortingOrder { get; set; }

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
            get { EnsureSlot(); return m_Materials[0]; }
            set { SetFirst(value); m_InstancedFor = 0; }
        }

        public Material material
        {
            get { EnsureInstanced(); return m_Materials[0]; }
            set { SetFirst(value); m_InstancedFor = GetInstanceID(); }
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

        protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        public Bounds bounds
        {
            get
            {
                Bounds lb = LocalBounds;
                Vector3 mn = lb.min, mx = lb.max;
                Bounds b = new Bounds(transform.TransformPoint(mn), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        protected override Bounds LocalBounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : base.LocalBounds;
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> m_BlendShapes = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public Bounds localBounds { get; set; }

        protected override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : localBounds; } }

        public float GetBlendShapeWeight(int index) { float w; return m_BlendShapes.TryGetValue(index, out w) ? w : 0f; }
        public void SetBlendShapeWeight(int index, float value) { m_BlendShapes[index] = value; }
    }
}
