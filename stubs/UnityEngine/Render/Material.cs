// Stand-in for the Unity engine: Material and Shader. A material keeps its named properties (colours, floats, textures); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; colors["_Color"] = new Color(1f, 1f, 1f, 1f); }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }
        internal Material() : this(Shader.Find("Standard")) { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public bool HasProperty(string name)
        {
            if (colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name)) return true;
            // Here a name counts once any value has been set under it, and _Color and _MainTex
            // always count, unlike Unity, where the material's shader decides which properties
            // exist.
            return name == "_Color" || name == "_MainTex";
        }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }

        public void CopyPropertiesFromMaterial(Material m)
        {
            if (m == null) return;
            shader = m.shader;
            renderQueue = m.renderQueue;
            foreach (KeyValuePair<string, Color> p in m.colors) colors[p.Key] = p.Value;
            foreach (KeyValuePair<string, float> p in m.floats) floats[p.Key] = p.Value;
            foreach (KeyValuePair<string, Texture> p in m.textures) textures[p.Key] = p.Value;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        Shader() { }


        /// <summary>Every shader name is known: the art's shaders are not here, so each name gets one blank shader.</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Shader s;
            if (!found.TryGetValue(name, out s)) { s = new Shader(); s.name = name; found[name] = s; }
            return s;
        }
    }
}
