// Stand-in for Unity's message dispatch (UnityEngine): finds methods by name (private too), runs lifecycle messages, prints exceptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> noArgCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        // The most derived method of that name whose parameters accept the arguments.
        internal static MethodInfo Find(Type type, string name, object[] args)
        {
            if (name == null) return null;
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            if (args.Length == 0)
            {
                MethodInfo cached;
                if (noArgCache.TryGetValue(key, out cached)) return cached;
            }
            MethodInfo loose = null, found = null;
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length) continue;
                    bool ok = true;
                    for (int i = 0; i < ps.Length && ok; i++)
                    {
                        Type pt = ps[i].ParameterType;
                        ok = args[i] == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(args[i]);
                    }
                    if (ok) { found = m; break; }
                    if (loose == null) loose = m;
                }
            }
            MethodInfo result = found ?? loose;
            if (args.Length == 0) noArgCache[key] = result;
            return result;
        }

        // Calls the method; an exception is printed and swallowed, as Unity does for messages.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] real = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    real[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : null;
                return m.Invoke(target, real);
            }
            catch (Exception e)
            {
                PrintException(e);
                return null;
            }
        }

        private static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (v is string && t.IsEnum) return Enum.Parse(t, (string)v, true);
            return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static void PrintException(Exception e)
        {
            while ((e is TargetInvocationException || e is TypeInitializationException) && e.InnerException != null)
                e = e.InnerException;
            // Where it was thrown: the innermost frame outside the runtime's own code.
            string where = "";
            if (e.StackTrace != null)
            {
                foreach (string line in e.StackTrace.Split('\n'))
                {
                    string f = line.Trim();
                    if (f.StartsWith("at ")) f = f.Substring(3);
                    int pos = f.IndexOf(" in ");
                    if (pos > 0) f = f.Substring(0, pos);
                    if (f.Length == 0 || f.StartsWith("System.") || f.StartsWith("Microsoft.")) continue;
                    where = " (at " + f + ")";
                    break;
                }
            }
            // Only the exception's type name, message and one frame go to standard output here;
            // Unity reports an exception thrown from a message through its log, with the whole
            // stack trace.
            Console.Out.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + where);
        }

        // Calls a lifecycle message with no arguments if the behaviour's type has it.
        internal static void Send(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, new object[0]);
            if (m == null || m.GetParameters().Length != 0) return;
            object r = Call(mb, m, new object[0]);
            if (name == "Start" && r is IEnumerator && mb.gameObject.LiveAndActive) mb.StartCoroutine((IEnumerator)r);
        }

        internal static void Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name, new object[] { arg });
            if (m == null || m.GetParameters().Length != 1) return;
            Call(mb, m, new object[] { arg });
        }

        // Update and LateUpdate are bound once per behaviour as plain delegates.
        internal static void ResolveCalls(MonoBehaviour mb)
        {
            mb.callsResolved = true;
            mb.updateCall = Bind(mb, "Update");
            mb.lateUpdateCall = Bind(mb, "LateUpdate");
        }

        private static Action Bind(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, new object[0]);
            if (m == null || m.GetParameters().Length != 0 || m.ReturnType != typeof(void)) return null;
            return (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
        }

        internal static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { PrintException(e); }
        }
    }

    // Awake/OnEnable/OnDisable as objects and behaviours become active or inactive.
    internal static class Lifecycle
    {
        internal static void AwakeAndEnable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.enableCalled && !mb.destroyed && mb.gameObject.LiveAndActive)
            {
                mb.enableCalled = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.enableCalled) return;
            mb.enableCalled = true;
            Messages.Send(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Messages.Send(mb, "OnDisable");
        }

        // The object and its descendants that are active in the hierarchy, parents first.
        internal static List<GameObject> ActiveTree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root.transformComp, list);
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            if (!t.go.activeSelfFlag || t.go.destroyed) return;
            list.Add(t.go);
            foreach (Transform ch in t.children) Collect(ch, list);
        }

        // All Awakes and OnEnables of a newly active tree; Start waits for the next frame step.
        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in ActiveTree(root))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!g.LiveAndActive) break;
                    AwakeAndEnable(c);
                }
            }
        }

        // Called with the tree already marked inactive: OnDisable, and its coroutines end.
        internal static void Deactivate(List<GameObject> tree)
        {
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    Coroutines.StopAll(mb);
                    Disable(mb);
                }
            }
        }
    }
}
