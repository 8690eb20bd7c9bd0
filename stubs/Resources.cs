// Stand-in for Unity's Resources and TextAsset (UnityEngine): loads views (.prefab text), .txt and .png placeholders from Resources.Root, cached.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;
        internal TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static string Root { get; set; }

        static Resources() { Root = Path.Combine(AppContext.BaseDirectory, "Resources"); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        // The first file of path that gives an object of the type: path.prefab, path.txt, path.png.
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (type == null) type = typeof(Object);
            foreach (string ext in new[] { ".prefab", ".txt", ".png" })
            {
                Type made = ext == ".prefab" ? typeof(GameObject) : ext == ".txt" ? typeof(TextAsset) : typeof(Texture2D);
                if (!type.IsAssignableFrom(made) && !(typeof(Component).IsAssignableFrom(type) && made == typeof(GameObject))) continue;
                Object o = LoadFile(path, ext);
                if (o == null) continue;
                if (type.IsInstanceOfType(o)) return o;
                if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
            }
            return null;
        }

        private static Object LoadFile(string path, string ext)
        {
            string key = path + ext;
            Object o;
            if (cache.TryGetValue(key, out o) && o != null) return o;
            string file = Path.Combine(Root, path.Replace('\\', '/').TrimStart('/') + ext);
            if (!File.Exists(file)) return null;
            // A .png becomes an empty Texture2D that carries only the file name. The image's
            // pixels are never read, unlike a Unity texture.
            string name = Path.GetFileNameWithoutExtension(file);
            if (ext == ".prefab") o = Prefab.Parse(File.ReadAllLines(file), file);
            else if (ext == ".txt") o = new TextAsset(File.ReadAllText(file));
            else o = new Texture2D();
            if (o == null) return null;
            if (!(o is GameObject)) o.name = name;
            cache[key] = o;
            return o;
        }

        internal static void ClearCache() { cache.Clear(); }
    }
}
