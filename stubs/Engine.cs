// Stand-in for Unity's player loop (UnityEngine): the scene roots, the frame step, end-of-frame Destroy, and Reset for tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Transform> rootList = new List<Transform>();
        private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        private static MonoBehaviour[] ordered = new MonoBehaviour[0];
        private static bool orderDirty = true;

        // Set while the prefab loader builds assets: new objects then stay out of the scene.
        internal static bool CreatingAssets;

        // Other stand-ins clear their static state here (Reset).
        internal static event Action ResetHooks;

        public const float FrameTime = 1f / 60f;

        // Scene root objects in order (creation order, unless re-ordered as siblings).
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                foreach (Transform t in rootList.ToArray())
                    if (!t.go.destroyed) yield return t.go;
            }
        }

        // One frame of 1/60 s: Start, Update, coroutines, Invokes, LateUpdate, Destroy, then input edges clear.
        public static void Step()
        {
            // Unity's player loop also runs FixedUpdate with physics, OnGUI and rendering; a frame
            // in this stub has none of them and always lasts exactly FrameTime.
            Time.Advance(FrameTime);
            MonoBehaviour[] list = Ordered();
            foreach (MonoBehaviour mb in list)
            {
                if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Messages.Send(mb, "Start");
            }
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                if (!mb.callsResolved) Messages.ResolveCalls(mb);
                if (mb.updateCall != null) Messages.Run(mb.updateCall);
            }
            Coroutines.Step();
            Invokes.Step();
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                if (!mb.callsResolved) Messages.ResolveCalls(mb);
                if (mb.lateUpdateCall != null) Messages.Run(mb.lateUpdateCall);
            }
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        // The app is suspended in the background for that long: no frame runs, only real time passes.
        public static void Suspend(float seconds) { Time.Suspend(seconds); }

        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void SendApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        private static void Broadcast(string message, bool value)
        {
            foreach (MonoBehaviour mb in Ordered())
                if (!mb.destroyed && mb.isActiveAndEnabled) Messages.Send(mb, message, value);
        }

        // Drops the whole scene and the engine's runtime state (time, input, timers, caches).
        public static void Reset()
        {
            foreach (Transform t in rootList.ToArray()) MarkDestroyed(t);
            rootList.Clear();
            destroyQueue.Clear();
            Coroutines.Reset();
            Invokes.Reset();
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
            Camera.ResetStatics();
            ordered = new MonoBehaviour[0];
            orderDirty = true;
            if (ResetHooks != null) ResetHooks();
        }

        internal static void AddRoot(Transform t)
        {
            if (!rootList.Contains(t)) rootList.Add(t);
            orderDirty = true;
        }

        internal static void RemoveRoot(Transform t)
        {
            rootList.Remove(t);
            orderDirty = true;
        }

        internal static void MarkOrderDirty() { orderDirty = true; }

        // Every MonoBehaviour of the scene in hierarchy order (roots in order, depth first, components in order).
        internal static MonoBehaviour[] Ordered()
        {
            if (!orderDirty) return ordered;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            // Unity leaves the Update order between scripts undefined unless a script execution
            // order is set; in this stub it always follows the hierarchy order built here.
            foreach (Transform t in rootList) CollectBehaviours(t, list);
            ordered = list.ToArray();
            orderDirty = false;
            return ordered;
        }

        private static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
        {
            foreach (Component c in t.go.components)
                if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            foreach (Transform ch in t.children) CollectBehaviours(ch, list);
        }

        // Transforms of the scene in hierarchy order; only active ones unless includeInactive.
        internal static IEnumerable<Transform> SceneTransforms(bool includeInactive)
        {
            Stack<Transform> stack = new Stack<Transform>();
            for (int i = rootList.Count - 1; i >= 0; i--) stack.Push(rootList[i]);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.go.destroyed || (!includeInactive && !t.go.activeSelfFlag)) continue;
                yield return t;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static IEnumerable<Component> SceneComponents(Type type, bool includeInactive)
        {
            foreach (Transform t in SceneTransforms(includeInactive))
                foreach (Component c in t.go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
        }

        // GameObject.Find: a name, or a path "a/b/c" (a leading '/' anchors it at a root); active objects only.
        internal static GameObject FindActive(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool anchored = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (Transform t in SceneTransforms(false))
            {
                if (t.go.name != parts[parts.Length - 1]) continue;
                Transform a = t;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    a = a.parentT;
                    ok = a != null && a.go.name == parts[i];
                }
                if (ok && anchored && a.parentT != null) ok = false;
                if (ok) return t.go;
            }
            return null;
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeExact + Math.Max(0f, t)));
        }

        private static void ProcessDestroyQueue()
        {
            double now = Time.timeExact + 1e-6;
            foreach (KeyValuePair<Object, double> e in destroyQueue.ToArray())
            {
                if (e.Value > now) continue;
                destroyQueue.Remove(e);
                DestroyNow(e.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject g = obj as GameObject;
            Component c = obj as Component;
            if (g != null)
            {
                if (g.isAsset && !CreatingAssets)
                {
                    Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                    return;
                }
                List<GameObject> tree = new List<GameObject>();
                CollectAll(g.transformComp, tree);
                foreach (GameObject x in tree)
                    foreach (Component comp in x.components.ToArray()) SendDestroyMessages(comp);
                g.transformComp.Detach();
                foreach (GameObject x in tree) MarkDestroyed(x.transformComp);
                orderDirty = true;
            }
            else if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                SendDestroyMessages(c);
                if (c.go != null) c.go.components.Remove(c);
                c.destroyed = true;
                orderDirty = true;
            }
            else obj.destroyed = true;
        }

        private static void CollectAll(Transform t, List<GameObject> list)
        {
            list.Add(t.go);
            foreach (Transform ch in t.children) CollectAll(ch, list);
        }

        private static void SendDestroyMessages(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            Coroutines.StopAll(mb);
            Invokes.Cancel(mb, null);
            Lifecycle.Disable(mb);
            if (mb.awoken) Messages.Send(mb, "OnDestroy");
        }

        private static void MarkDestroyed(Transform t)
        {
            t.go.destroyed = true;
            foreach (Component c in t.go.components) c.destroyed = true;
            foreach (Transform ch in t.children) MarkDestroyed(ch);
        }
    }
}
