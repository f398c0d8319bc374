// Stand-in for Unity's UnityEngine.Component and Behaviour (engine core), not the real engine.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go is null ? base.GetName() : go.name;
        internal override void SetName(string value) { if (go is null) base.SetName(value); else go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken, enabledState, started;

        // Toggling calls OnEnable / OnDisable (when the object is active).
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Lifecycle.Sync(this);
            }
        }
    }
}
