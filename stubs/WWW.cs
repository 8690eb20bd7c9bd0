// Stand-in for Unity's WWW (UnityEngine): reads a local file or file:// URL at once (no network).
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private readonly string content;
        private readonly string failure;

        public WWW(string url)
        {
            string path = url ?? "";
            if (path.StartsWith("file://")) path = path.Substring("file://".Length);
            if (File.Exists(path)) content = File.ReadAllText(path);
            else failure = "Couldn't open file " + path;
        }

        public string error { get { return failure; } }
        public bool isDone { get { return true; } }
        public string text { get { return content ?? ""; } }

        public void Dispose() { }
    }
}
