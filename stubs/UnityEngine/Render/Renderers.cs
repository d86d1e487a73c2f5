// Stand-in for the Unity engine: renderers, mesh filters, line renderers, text meshes and particle systems, holding their state. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        [NonSerialized] bool[] m_Instanced = new bool[0];

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool receiveShadows { get; set; } = true;
        public bool useLightProbes { get; set; } = true;

        Material Own(int i)
        {
            if (m_Instanced.Length != m_Materials.Length) Array.Resize(ref m_Instanced, m_Materials.Length);
            if (m_Materials[i] != null && !m_Instanced[i]) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            m_Instanced[i] = true;
            return m_Materials[i];
        }

        void Assign(Material[] materials, bool instanced)
        {
            m_Materials = (Material[])materials.Clone();
            m_Instanced = new bool[materials.Length];
            for (int i = 0; i < materials.Length; i++) m_Instanced[i] = instanced;
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { Assign(new[] { value }, false); }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } }

        /// The renderer's own copies of its materials, made on first use as Unity does.
        public Material material
        {
            get { return m_Materials.Length > 0 ? Own(0) : null; }
            set { Assign(new[] { value }, true); }
        }
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Own(i);
                return (Material[])m_Materials.Clone();
            }
            set { Assign(value, true); }
        }
    }

    public class MeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        [NonSerialized] bool m_Instanced;

        /// The filter's own copy of its mesh, made on first use as Unity does.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) { m_Mesh = new Mesh(); m_Instanced = true; }
                else if (!m_Instanced) { string n = m_Mesh.name; m_Mesh = Instantiate(m_Mesh); m_Mesh.name = n + " Instance"; m_Instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "Hello World";
    }

    public sealed class ParticleSystem : Component
    {
        float m_StartTime;
        bool m_Playing;
        const float Duration = 5f, StartLifetime = 5f;

        public bool loop { get; set; } = true;

        /// Playing from Play() on; unless it loops, until the emission and the last particle's lifetime (Unity's defaults) have run out.
        public bool isPlaying { get { return m_Playing && (loop || Time.time - m_StartTime < Duration + StartLifetime); } }
        public void Play() { m_StartTime = Time.time; m_Playing = true; }
    }
}
