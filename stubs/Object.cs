// Stand-in for Unity's Object (UnityEngine): destroyed-is-null, Destroy, Instantiate, FindObjectOfType, HideFlags.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        HideAndDontSave = 61
    }

    public class Object
    {
        internal string objectName = "";
        internal bool destroyed;
        private static int nextId = 1;
        private readonly int instanceId = nextId++;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName() { return objectName; }
        internal virtual void SetObjectName(string value) { objectName = value ?? ""; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return this == o;
        }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Takes effect at the end of the frame (or t seconds later); until then the object is still there.
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

        // The host's one scene is never unloaded, so every object already survives.
        public static void DontDestroyOnLoad(Object target) { }

        // A copy of an asset (Material...). GameObject and Component copy their hierarchy instead.
        internal virtual Object CloneObject() { return (Object)MemberwiseClone(); }

        // A deep copy of the object's hierarchy as a new scene root at the original's world place.
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (src == null)
            {
                Object copy = original.CloneObject();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            return Cloner.Clone(original, src.transform.position, src.transform.rotation);
        }

        // The first component of the type on an active scene object, in hierarchy order.
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Engine.SceneComponents(type, false)) return c;
            return null;
        }
    }
}
