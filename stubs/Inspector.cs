// Stand-in for Unity's Inspector (UnityEngine): finds component types by name and sets fields from text, for the prefab loader and the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Inspector
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // A Component type by simple name in the program's assemblies (the game's first, then the stand-ins').
        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            found = Search(name);
            if (found == null)
            {
                // An assembly the program references may not be loaded yet.
                LoadReferenced();
                found = Search(name);
            }
            if (found != null) types[name] = found;
            return found;
        }

        private static bool IsProgramAssembly(AssemblyName n)
        {
            string an = n.Name;
            return !(an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard"
                || an.StartsWith("xunit") || an.StartsWith("testhost"));
        }

        private static Type Search(string name)
        {
            Type fromGame = null, fromStubs = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic || !IsProgramAssembly(a.GetName())) continue;
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type t in all)
                {
                    if (t == null || t.Name != name || t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) continue;
                    if (a == typeof(Inspector).Assembly) fromStubs = fromStubs ?? t;
                    else fromGame = fromGame ?? t;
                }
            }
            return fromGame ?? fromStubs;
        }

        private static void LoadReferenced()
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic || !IsProgramAssembly(a.GetName())) continue;
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    if (!IsProgramAssembly(r)) continue;
                    try { Assembly.Load(r); }
                    catch (Exception) { }
                }
            }
        }

        // Sets a field or property (public or private) of the component from its text form.
        public static void Set(Component c, string member, string value, Transform context)
        {
            if (c == null || member == null) return;
            for (Type t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Members);
                if (f != null && !f.IsLiteral)
                {
                    f.SetValue(c, Parse(f.FieldType, value, context));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, Members);
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    MethodInfo setter = p.GetSetMethod(true);
                    if (setter == null) break;
                    setter.Invoke(c, new object[] { Parse(p.PropertyType, value, context) });
                    return;
                }
            }
            Debug.LogError(c.GetType().Name + " has no settable member " + member);
        }

        internal static bool ParseBool(string v)
        {
            v = v.Trim();
            return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
        }

        private static float F(string s)
        {
            s = s.Trim();
            if (s.EndsWith("f") || s.EndsWith("F")) s = s.Substring(0, s.Length - 1);
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static float[] Floats(string v)
        {
            string[] parts = v.Split(',');
            float[] r = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++) r[i] = F(parts[i].Trim(' ', '(', ')'));
            return r;
        }

        // Text to a value of the type; references are paths: "@a/b" under the context, else GameObject.Find.
        internal static object Parse(Type type, string value, Transform context)
        {
            if (value == null) value = "";
            if (type == typeof(string)) return value;
            if (type == typeof(bool)) return ParseBool(value);
            if (type == typeof(int)) return int.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (type == typeof(long)) return long.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return F(value);
            if (type == typeof(double)) return double.Parse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            if (type.IsEnum)
            {
                string v = value.Trim();
                int n;
                if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return Enum.ToObject(type, n);
                return Enum.Parse(type, v, true);
            }
            if (type == typeof(Vector2))
            {
                float[] f = Floats(value);
                return new Vector2(f[0], f.Length > 1 ? f[1] : 0f);
            }
            if (type == typeof(Vector3))
            {
                float[] f = Floats(value);
                return new Vector3(f[0], f.Length > 1 ? f[1] : 0f, f.Length > 2 ? f[2] : 0f);
            }
            if (type == typeof(Color))
            {
                float[] f = Floats(value);
                return new Color(f[0], f.Length > 1 ? f[1] : 0f, f.Length > 2 ? f[2] : 0f, f.Length > 3 ? f[3] : 1f);
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                List<object> items = Items(et, value, context);
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in Items(type.GetGenericArguments()[0], value, context)) list.Add(o);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return Reference(type, value.Trim(), context);
            throw new ArgumentException("Inspector can't set a value of type " + type.Name);
        }

        private static List<object> Items(Type et, string value, Transform context)
        {
            List<object> items = new List<object>();
            if (value.Trim().Length == 0) return items;
            foreach (string part in value.Split(';')) items.Add(Parse(et, part.Trim(), context));
            return items;
        }

        private static Object Reference(Type type, string path, Transform context)
        {
            if (path.Length == 0 || path == "null") return null;
            GameObject go = null;
            if (path.StartsWith("@"))
            {
                string rel = path.Substring(1).Trim('/');
                Transform t = context == null ? null : (rel.Length == 0 || rel == "." ? context : context.Find(rel));
                if (t == null)
                {
                    Debug.LogError("Inspector: no object at " + path);
                    return null;
                }
                go = t.gameObject;
            }
            else
            {
                go = GameObject.Find(path);
                if (go == null)
                {
                    // Not in the scene: an asset under Resources (a prefab, a text, a texture).
                    Object asset = Resources.Load(path, typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
                    if (asset is GameObject) go = (GameObject)asset;
                    else if (asset != null) return asset;
                }
                if (go == null)
                {
                    Debug.LogError("Inspector: no object " + path);
                    return null;
                }
            }
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (type == typeof(Transform)) return go.transform;
            Component c = go.GetComponent(type);
            if (c == null) Debug.LogError("Inspector: " + path + " has no " + type.Name);
            return c;
        }
    }
}
