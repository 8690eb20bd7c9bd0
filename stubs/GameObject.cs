// Stand-in for Unity's GameObject (UnityEngine): name, tag, layer, activation, components, SendMessage, Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComp;
        internal bool activeSelfFlag = true;
        // Made by the prefab loader: not in the scene, no lifecycle.
        internal bool isAsset;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Engine.CreatingAssets, false) { }

        public GameObject(string name, params Type[] components) : this(name, Engine.CreatingAssets, Array.IndexOf(components, typeof(RectTransform)) >= 0)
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

        public Transform transform { get { return transformComp; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return tagValue; }
            // This stub accepts any string as a tag and turns null or empty into "Untagged"; Unity
            // throws a UnityException when the tag is not defined in the project.
            set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// This stub keeps any int; Unity only accepts layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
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

        // Activating runs Awake/OnEnable of the newly active tree; deactivating runs OnDisable and ends its coroutines.
        public void SetActive(bool value)
        {
            // A destroyed object is ignored silently in this stub; in Unity, calling SetActive on
            // a destroyed GameObject throws a MissingReferenceException.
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

        // On an active scene object the new behaviour's Awake and OnEnable run at once.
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

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        // Calls the method (private too) on every MonoBehaviour of this object that has it; an error if none has.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            object[] args = value == null ? new object[0] : new object[] { value };
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = Messages.Find(c.GetType(), methodName, args);
                if (m == null && value == null) m = Messages.Find(c.GetType(), methodName, new object[] { null });
                if (m == null) continue;
                received = true;
                Messages.Call(c, m, m.GetParameters().Length == args.Length ? args : new object[] { null });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // By name, or by path "a/b/c" ("/a/b" from a root); active scene objects only.
        public static GameObject Find(string name) { return Engine.FindActive(name); }
    }
}
