// Stand-in for UnityEngine.Material, Shader and MaterialPropertyBlock (the Unity engine is not available here).
// They keep the property values they are given, keyed by Shader.PropertyToID; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// The same number for the same name, for as long as the process runs.
        /// </summary>
        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) {
                id = ids.Count + 1;
                ids.Add(name, id);
            }
            return id;
        }

        /// <summary>
        /// There are no shader files here: each name gives one (empty) shader.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader)) {
                shader = new Shader();
                shader.name = name;
                shaders.Add(name, shader);
            }
            return shader;
        }
    }

    /// <summary>
    /// Property values by property id; used by Material and MaterialPropertyBlock.
    /// </summary>
    internal class PropertyValues
    {
        public readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public readonly Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();
        public readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

        public void CopyFrom(PropertyValues other)
        {
            colors.Clear();
            floats.Clear();
            vectors.Clear();
            textures.Clear();
            foreach (KeyValuePair<int, Color> p in other.colors)
                colors[p.Key] = p.Value;
            foreach (KeyValuePair<int, float> p in other.floats)
                floats[p.Key] = p.Value;
            foreach (KeyValuePair<int, Vector4> p in other.vectors)
                vectors[p.Key] = p.Value;
            foreach (KeyValuePair<int, Texture> p in other.textures)
                textures[p.Key] = p.Value;
        }
    }

    public class Material : Object
    {
        internal readonly PropertyValues values = new PropertyValues();

        // The renderer this material was instanced for by Renderer.material (null for a shared one).
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of the material and its property values.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            values.CopyFrom(source.values);
        }

        public Shader shader { get; set; }

        /// <summary>The "_Color" property.</summary>
        public Color color {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>The "_MainTex" property.</summary>
        public Texture mainTexture {
            get {
                Texture texture;
                values.textures.TryGetValue(Shader.PropertyToID("_MainTex"), out texture);
                return texture;
            }
            set { SetTexture("_MainTex", value); }
        }

        Color GetColor(string name)
        {
            Color value;
            values.colors.TryGetValue(Shader.PropertyToID(name), out value);
            return value;
        }

        public void SetColor(string name, Color value)
        {
            values.colors[Shader.PropertyToID(name)] = value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public void SetFloat(int nameID, float value)
        {
            values.floats[nameID] = value;
        }

        public void SetVector(string name, Vector4 value)
        {
            values.vectors[Shader.PropertyToID(name)] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            values.textures[Shader.PropertyToID(name)] = value;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly PropertyValues values = new PropertyValues();

        public void SetColor(string name, Color value)
        {
            values.colors[Shader.PropertyToID(name)] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            values.textures[Shader.PropertyToID(name)] = value;
        }
    }
}
