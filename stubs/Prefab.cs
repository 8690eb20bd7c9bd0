// Stand-in for Unity's prefab assets (UnityEngine): parses the project's one-object-a-line .prefab views into asset GameObjects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    // Line format: "name: Comp Comp(field=value, ...) tag=T layer=L active=false position=x,y,z rotation=x,y,z scale=x,y,z",
    // children indented two spaces under their parent; the first line is the root.
    internal static class Prefab
    {
        private sealed class Pending
        {
            public Component component;
            public List<KeyValuePair<string, string>> fields;
        }

        /// <summary>
        /// Unity loads prefabs from its serialized asset files. This stub builds the GameObject
        /// tree from the text view instead. A bad line, an unknown component type or a field value
        /// that fails to set is reported through Debug.LogError and skipped, so a partly built
        /// object can still be returned.
        /// </summary>
        internal static GameObject Parse(string[] lines, string file)
        {
            GameObject root = null;
            List<Pending> pending = new List<Pending>();
            List<GameObject> stack = new List<GameObject>();
            bool was = Engine.CreatingAssets;
            Engine.CreatingAssets = true;
            try
            {
                for (int n = 0; n < lines.Length; n++)
                {
                    string raw = lines[n].TrimEnd('\r');
                    if (raw.Trim().Length == 0) continue;
                    int indent = 0;
                    while (indent < raw.Length && raw[indent] == ' ') indent++;
                    int depth = indent / 2;
                    string line = raw.Substring(indent);
                    int colon = line.IndexOf(':');
                    if (colon < 0)
                    {
                        Debug.LogError(file + ":" + (n + 1) + ": no ':' after the object name");
                        continue;
                    }
                    string name = line.Substring(0, colon).Trim();
                    List<string> tokens = Tokens(line.Substring(colon + 1));
                    bool rect = tokens.Exists(t => t == "RectTransform" || t.StartsWith("RectTransform("));
                    GameObject go = new GameObject(name, true, rect);
                    if (root == null)
                    {
                        root = go;
                        stack.Add(go);
                    }
                    else
                    {
                        if (depth < 1) depth = 1;
                        if (depth > stack.Count) depth = stack.Count;
                        Transform parent = stack[depth - 1].transformComp;
                        go.transformComp.parentT = parent;
                        parent.children.Add(go.transformComp);
                        stack.RemoveRange(depth, stack.Count - depth);
                        stack.Add(go);
                    }
                    foreach (string tok in tokens) Apply(go, tok, pending, file, n + 1);
                }
                if (root == null) return null;
                foreach (Pending p in pending)
                    foreach (KeyValuePair<string, string> f in p.fields)
                    {
                        try { Inspector.Set(p.component, f.Key, f.Value, root.transformComp); }
                        catch (Exception e)
                        {
                            Debug.LogError(file + ": " + p.component.GetType().Name + "." + f.Key + "=" + f.Value + ": " + e.Message);
                        }
                    }
            }
            finally
            {
                Engine.CreatingAssets = was;
            }
            return root;
        }

        private static void Apply(GameObject go, string tok, List<Pending> pending, string file, int line)
        {
            int eq = tok.IndexOf('=');
            int paren = tok.IndexOf('(');
            if (eq > 0 && (paren < 0 || eq < paren))
            {
                string key = tok.Substring(0, eq), value = Unquote(tok.Substring(eq + 1));
                switch (key)
                {
                    case "tag": go.tag = value; return;
                    case "layer":
                        int l;
                        // LayerMask.NameToLayer returns -1 for an unknown name, as Unity's does,
                        // and Math.Max turns that into layer 0.
                        go.layer = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? l : Math.Max(0, LayerMask.NameToLayer(value));
                        return;
                    case "active": go.activeSelfFlag = Inspector.ParseBool(value); return;
                    case "position": go.transformComp.localPosition = (Vector3)Inspector.Parse(typeof(Vector3), value, null); return;
                    case "rotation": go.transformComp.localEulerAngles = (Vector3)Inspector.Parse(typeof(Vector3), value, null); return;
                    case "scale": go.transformComp.localScale = (Vector3)Inspector.Parse(typeof(Vector3), value, null); return;
                }
                Debug.LogError(file + ":" + line + ": unknown attribute " + key);
                return;
            }
            string typeName = paren < 0 ? tok : tok.Substring(0, paren);
            Type type = Inspector.FindType(typeName);
            if (type == null)
            {
                Debug.LogError(file + ":" + line + ": no component type " + typeName);
                return;
            }
            Component c = go.AddComponent(type);
            if (c == null || paren < 0) return;
            string inner = tok.Substring(paren + 1);
            if (inner.EndsWith(")")) inner = inner.Substring(0, inner.Length - 1);
            Pending p = new Pending();
            p.component = c;
            p.fields = Fields(inner);
            pending.Add(p);
        }

        // Splits the part after "name:" into tokens at spaces outside quotes and parentheses.
        private static List<string> Tokens(string s)
        {
            List<string> list = new List<string>();
            StringBuilder cur = new StringBuilder();
            bool quote = false;
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quote)
                {
                    cur.Append(c);
                    if (c == '\\' && i + 1 < s.Length) cur.Append(s[++i]);
                    else if (c == '"') quote = false;
                    continue;
                }
                if (c == '"') quote = true;
                else if (c == '(') depth++;
                else if (c == ')') depth = Math.Max(0, depth - 1);
                else if (c == ' ' && depth == 0)
                {
                    if (cur.Length > 0) list.Add(cur.ToString());
                    cur.Clear();
                    continue;
                }
                cur.Append(c);
            }
            if (cur.Length > 0) list.Add(cur.ToString());
            return list;
        }

        // "a=1, b=x,y,z, c=\"q, (r)\"": a value runs to the next ", name=" or the end; a quoted value to its quote.
        private static List<KeyValuePair<string, string>> Fields(string s)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            int i = 0;
            while (i < s.Length)
            {
                while (i < s.Length && (s[i] == ' ' || s[i] == ',')) i++;
                int eq = s.IndexOf('=', i);
                if (eq < 0) break;
                string key = s.Substring(i, eq - i).Trim();
                i = eq + 1;
                while (i < s.Length && s[i] == ' ') i++;
                string value;
                if (i < s.Length && s[i] == '"')
                {
                    int end = i + 1;
                    StringBuilder sb = new StringBuilder();
                    while (end < s.Length && s[end] != '"')
                    {
                        if (s[end] == '\\' && end + 1 < s.Length) end++;
                        sb.Append(s[end]);
                        end++;
                    }
                    value = sb.ToString();
                    i = end + 1;
                }
                else
                {
                    int end = NextField(s, i);
                    value = s.Substring(i, end - i).Trim();
                    i = end;
                }
                list.Add(new KeyValuePair<string, string>(key, value));
            }
            return list;
        }

        // Index of the comma that starts the next "name=", or the end of the text.
        private static int NextField(string s, int from)
        {
            for (int i = from; i < s.Length; i++)
            {
                if (s[i] != ',') continue;
                int j = i + 1;
                while (j < s.Length && s[j] == ' ') j++;
                int k = j;
                while (k < s.Length && (char.IsLetterOrDigit(s[k]) || s[k] == '_')) k++;
                if (k > j && k < s.Length && s[k] == '=' && !char.IsDigit(s[j])) return i;
            }
            return s.Length;
        }

        private static string Unquote(string v)
        {
            if (v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"')
                return v.Substring(1, v.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
            return v;
        }
    }
}
