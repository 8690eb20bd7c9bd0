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
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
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

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
            objectName = source.name;
        }

        public Shader shader { get; set; }
        public Color color { get; set; }
        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }

        internal override Object CloneObject()
        {
            Material m = new Material(this);
            return m;
        }
    }

    public class Renderer : Component
    {
        private static Material defaultMaterial;
        private Material shared;
        private bool enabledValue = true;

        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; }
        }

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
            if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            shared = defaultMaterial;
        }
    }

    public sealed class MeshRenderer : Renderer
    {
        public MeshRenderer() { }
    }
}
