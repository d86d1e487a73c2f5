// Stand-in for the Unity engine: asset types (sprites, materials, shaders, meshes, fonts). Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        /// <summary>
        /// Texture and pivot are ignored and only the rect is kept, where Unity's sprite keeps
        /// both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly List<string> s_Names = new List<string>();
        static readonly HashSet<string> s_Keywords = new HashSet<string>();

        internal Shader() { }

        /// Every name is taken as a shader the player has: the shader sources are engine assets.
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s)) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id)) { s_Ids[name] = id = s_Names.Count; s_Names.Add(name); }
            return id;
        }
        internal static string NameOf(int id) { return id >= 0 && id < s_Names.Count ? s_Names[id] : "id" + id; }

        public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        Shader m_Shader;
        List<string> m_Names = new List<string>();
        List<object> m_Values = new List<object>();
        List<string> m_Keywords = new List<string>();
        int m_RenderQueue = -1;

        Material() { }
        public Material(Shader shader) { m_Shader = shader; }
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_Names = new List<string>(source.m_Names);
            m_Values = new List<object>(source.m_Values);
            m_Keywords = new List<string>(source.m_Keywords);
            m_RenderQueue = source.m_RenderQueue;
            name = source.name;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        /// <summary>
        /// When unset, this answers 2000 whatever the shader, where Unity answers the shader's own
        /// queue.
        /// </summary>
        public int renderQueue { get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; } set { m_RenderQueue = value; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        void Set(string property, object value)
        {
            int i = m_Names.IndexOf(property);
            if (i < 0) { m_Names.Add(property); m_Values.Add(value); } else m_Values[i] = value;
        }
        T Get<T>(string property, T fallback)
        {
            int i = m_Names.IndexOf(property);
            return i >= 0 && m_Values[i] is T v ? v : fallback;
        }

        public void SetFloat(string propertyName, float value) { Set(propertyName, value); }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.NameOf(nameID), value); }
        public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
        public int GetInt(string propertyName) { return (int)Get(propertyName, 0f); }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetColor(string propertyName, Color value) { Set(propertyName, value); }
        public void SetColor(int nameID, Color value) { SetColor(Shader.NameOf(nameID), value); }
        Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetVector(int nameID, Vector4 value) { Set(Shader.NameOf(nameID), value); }
        public void SetTexture(string propertyName, Texture value) { Set(propertyName, value); }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.NameOf(nameID), value); }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }

        /// Scale and offset are kept as Unity keeps them, in the "<name>_ST" vector (scale x, y, offset x, y).
        Vector4 ST(string propertyName) { return Get(propertyName + "_ST", new Vector4(1, 1, 0, 0)); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { Vector4 st = ST(propertyName); Set(propertyName + "_ST", new Vector4(st.x, st.y, offset.x, offset.y)); }
        Vector2 GetTextureOffset(string propertyName) { Vector4 st = ST(propertyName); return new Vector2(st.z, st.w); }
        public void SetTextureScale(string propertyName, Vector2 scale) { Vector4 st = ST(propertyName); Set(propertyName + "_ST", new Vector4(scale.x, scale.y, st.z, st.w)); }
        Vector2 GetTextureScale(string propertyName) { Vector4 st = ST(propertyName); return new Vector2(st.x, st.y); }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        int[] m_Triangles = new int[0];

        public Mesh() { }

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); } }

        public void SetVertices(List<Vector3> inVertices) { m_Vertices = inVertices.ToArray(); }
        /// <summary>
        /// The submesh is ignored and the indices go unchecked; Unity fills that submesh and
        /// rejects indices past the vertex count.
        /// </summary>
        public void SetTriangles(List<int> triangles, int submesh) { m_Triangles = triangles.ToArray(); }
        public void RecalculateBounds() { }
    }

    public struct CharacterInfo
    {
        public int advance { get; set; }
    }

    public sealed class Font : Object
    {
        internal Font() { }

        /// Glyph advance with no font file: full-width characters take a whole em, the others half of one.
        internal static int Advance(char c, int size)
        {
            if (size <= 0) size = 14;
            bool wide = c >= 0x1100 && (c <= 0x115F || c >= 0x2E80 && c <= 0xA4CF || c >= 0xAC00 && c <= 0xD7A3 || c >= 0xF900 && c <= 0xFAFF || c >= 0xFE30 && c <= 0xFE4F || c >= 0xFF00 && c <= 0xFF60 || c >= 0xFFE0 && c <= 0xFFE6);
            return wide ? size : Mathf.RoundToInt(size * 0.5f);
        }

        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        /// <summary>
        /// Always true, where Unity answers false for a character not requested into the font
        /// texture at that size and style.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { advance = Advance(ch, size) };
            return true;
        }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style) { return GetCharacterInfo(ch, out info, size); }
    }
}
