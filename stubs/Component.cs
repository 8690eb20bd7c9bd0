// Stand-in for Unity's Component and Behaviour (UnityEngine): owner object, name, GetComponent, enabled.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transformComp; } }

        internal override string GetObjectName() { return go == null ? objectName : go.name; }
        internal override void SetObjectName(string value) { if (go != null) go.name = value; else objectName = value; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        // Disabling a behaviour stops its Update and sends OnDisable; its coroutines go on, as in Unity.
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || destroyed || go == null || !go.LiveAndActive || !mb.awoken) return;
                if (value) Lifecycle.Enable(mb);
                else Lifecycle.Disable(mb);
            }
        }

        internal bool isActiveAndEnabled { get { return enabledFlag && go != null && go.LiveAndActive; } }
    }
}
