// Stand-in for Unity's rendering objects (UnityEngine): Renderer/MeshRenderer with per-renderer material copies, Material, Shader, Texture, Texture2D.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        private Shader(string name) { objectName = name; }

        // Any shader name resolves; the same name gives the same shader.
        public static Shader Find(string name)
        {
            Shader s;
            if (name == null) return null;
            if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader(name);
            return s;
        }
    }

    public class Texture : Object
    {
    }

    // A placeholder image: only its name is known.
    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        // The renderer that made this copy through Renderer.material.
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
            color = Color.white;
            objectName = shader == null ? "" : shader.name;
        }

        internal Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
            objectName = source.name;
        }

        private readonly Shader shader;
        public Color color { get; set; }
        public Texture mainTexture { get; set; }

        // Shader properties are kept (and copied with the material); nothing renders them.
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Renderer : Component
    {
        private static Material defaultMaterial;
        private Material shared;

        // The renderer's own copy, made on first access (as Unity's "(Instance)" material).
        public Material material
        {
            get
            {
                if (shared == null) return null;
                if (!ReferenceEquals(shared.owner, this))
                {
                    Material copy = new Material(shared);
                    copy.objectName = shared.name + " (Instance)";
                    copy.owner = this;
                    shared = copy;
                }
                return shared;
            }
            set { shared = value; }
        }

        internal Renderer()
        {
            // As in Unity, a renderer starts with the built-in default material, shared until changed.
            if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            shared = defaultMaterial;
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }
}
