// Stand-in for Unity's GameObject (UnityEngine): name, tag, layer, activation, components, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComp;
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Engine.CreatingAssets, false) { }

        public GameObject(string name, params Type[] components) : this(name, Engine.CreatingAssets, HasRect(components))
        {
            foreach (Type t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        internal GameObject(string name, bool asset, bool rect)
        {
            objectName = name ?? "";
            isAsset = asset;
            transformComp = rect ? new RectTransform() : new Transform();
            transformComp.go = this;
            components.Add(transformComp);
            if (!isAsset) Engine.AddRoot(transformComp);
        }

        private static bool HasRect(Type[] types)
        {
            foreach (Type t in types) if (t == typeof(RectTransform)) return true;
            return false;
        }

        public Transform transform { get { return transformComp; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return tagValue; }
            set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }
        public bool CompareTag(string t) { return tagValue == t; }

        public int layer { get; set; }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComp; t != null; t = t.parentT)
                    if (!t.go.activeSelfFlag) return false;
                return true;
            }
        }

        // In the scene (not an asset), active in the hierarchy and not destroyed.
        internal bool LiveAndActive { get { return !isAsset && !destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            bool parentActive = !isAsset && (transformComp.parentT == null || transformComp.parentT.go.activeInHierarchy);
            if (!value)
            {
                List<GameObject> tree = parentActive ? Lifecycle.ActiveTree(this) : null;
                activeSelfFlag = false;
                if (tree != null) Lifecycle.Deactivate(tree);
            }
            else
            {
                activeSelfFlag = true;
                if (parentActive) Lifecycle.Activate(this);
            }
        }

        public Component AddComponent(Type type)
        {
            if (type == null) return null;
            if (type == typeof(Transform)) return transformComp;
            if (type == typeof(RectTransform))
            {
                if (!(transformComp is RectTransform)) Transform.ReplaceWithRect(this);
                return transformComp;
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: " + type.Name + " is not a component type that can be added");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.MarkOrderDirty();
            if (LiveAndActive) Lifecycle.AwakeAndEnable(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(transformComp, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (t.go.destroyed || (!includeInactive && !t.go.activeInHierarchy)) return;
            foreach (Component c in t.go.components)
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            foreach (Transform ch in t.children) CollectInChildren(ch, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComp; t != null; t = t.parentT)
            {
                if (!t.go.activeInHierarchy) continue;
                foreach (Component c in t.go.components)
                    if (!c.destroyed && c is T) return (T)(object)c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        // Calls the method (private too) on every MonoBehaviour of this object that has it.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                object[] args = value == null ? new object[0] : new object[] { value };
                System.Reflection.MethodInfo m = Messages.Find(c.GetType(), methodName, args);
                if (m == null && value == null) m = Messages.Find(c.GetType(), methodName, new object[] { null });
                if (m == null) continue;
                received = true;
                Messages.Call(c, m, m.GetParameters().Length == 0 ? new object[0] : (args.Length == 0 ? new object[] { null } : args));
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) { return Engine.FindActive(name); }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (Transform t in Engine.SceneTransforms(false))
                if (t.go.tag == tag) return t.go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform t in Engine.SceneTransforms(false))
                if (t.go.tag == tag) list.Add(t.go);
            return list.ToArray();
        }
    }
}
