// Stand-in for UnityEngine's Sprite, Material, Shader and Mesh assets (engine stand-in; not Unity).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.name = texture != null ? texture.name : "";
            return s;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// A name that has not been asked for before gives a new shader in this stub; Unity's Find
        /// gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name ?? "", out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name ?? ""] = s;
            }
            return s;
        }
    }

    // Keeps every property set on it; HasProperty is true only for a property that was set.
    public class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Material() { shader = Shader.Find("Standard"); }

        public Material(Shader shader) { this.shader = shader; name = ""; }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public void CopyPropertiesFromMaterial(Material m)
        {
            shader = m.shader;
            renderQueue = m.renderQueue;
            m_Colors = new Dictionary<string, Color>(m.m_Colors);
            m_Floats = new Dictionary<string, float>(m.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(m.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(m.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(m.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(m.m_Scales);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        /// <summary>
        /// Unity answers from the properties the shader declares, so there a declared but unset
        /// property reads true, while here it reads false.
        /// </summary>
        public bool HasProperty(string name)
        {
            return m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name) || m_Vectors.ContainsKey(name)
                || m_Textures.ContainsKey(name) || m_Offsets.ContainsKey(name) || m_Scales.ContainsKey(name);
        }

        // An unset colour reads white, as a shader's tint defaults.
        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : Color.white; }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        /// <summary>
        /// Only textures set on this material are listed here; Unity lists every texture property
        /// of the shader.
        /// </summary>
        public string[] GetTexturePropertyNames() { return new List<string>(m_Textures.Keys).ToArray(); }
    }

    public class Mesh : Object
    {
    }
}
