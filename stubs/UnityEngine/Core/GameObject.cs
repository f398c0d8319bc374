// Stand-in for Unity's UnityEngine.GameObject (engine core), not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset;   // built inside EngineLoop.Asset: a prefab, never live
        internal bool building;  // created inside EngineLoop.Deferred: messages wait for the build
        internal bool tearing;   // being destroyed
        internal int scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.Exists(components, Lifecycle.NeedsRect);
            Transform t = rect ? new RectTransform() : new Transform();
            t.go = this;
            this.components.Add(t);
            Lifecycle.Register(this);
            foreach (Type type in components) AddComponent(type);
        }

        /// <summary>
        /// Any string is accepted as a tag here. Unity throws a UnityException when a tag is set to
        /// a name not defined in the project's tags, and FindWithTag throws one when asked for such
        /// a name.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parentT is null || transform.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Lifecycle.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (Lifecycle.NeedsRect(type)) EnsureRectTransform();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            // Only the first type named in RequireComponent is added here. Unity also adds the
            // second and third types when they are given.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && !req.m_Type0.IsAbstract && GetComponent(req.m_Type0) is null) AddComponent(req.m_Type0);
            var c = (Component)Lifecycle.Create(type);
            c.go = this;
            components.Add(c);
            Lifecycle.Attached(c);
            return c;
        }

        // A UI object's transform is a RectTransform: swap the plain one, keeping place and hierarchy.
        internal void EnsureRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform) return;
            var r = new RectTransform { go = this, parentT = old.parentT, localPos = old.localPos, rot = old.rot, scale = old.scale };
            r.children.AddRange(old.children);
            foreach (Transform child in r.children) child.parentT = r;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            components[0] = r;
            old.destroyed = true;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        // Depth first, this object first; inactive objects only with includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.go, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T found = t.go.activeInHierarchy ? t.go.GetComponent<T>() : default;
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Lifecycle.Live)
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        // Calls the method by name (private too) on every behaviour of this active object.
        public void SendMessage(string methodName, object value = null) => Lifecycle.SendMessage(this, methodName, value);
    }
}
