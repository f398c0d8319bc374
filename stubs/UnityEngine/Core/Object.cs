// Stand-in for Unity's UnityEngine.Object (fake null, Destroy, Find, Instantiate), not the real engine.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool pendingDestroy;
        private string _name;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => _name ?? "";
        internal virtual void SetName(string value) => _name = value;

        internal static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        /// <summary>
        /// Hashes by reference, while Unity hashes the instance ID, so the values differ from
        /// Unity's.
        /// </summary>
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().Name})";

        // Takes effect at the end of the frame: OnDisable, OnDestroy, then the object reads as null.
        public static void Destroy(Object obj) => Lifecycle.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            // Unity logs a warning for a target that is not a root object; this stub logs nothing
            // and moves the target's whole root into the DontDestroyOnLoad scene.
            go.transform.Root().gameObject.scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        // Components (or GameObjects) on live active objects, in creation order.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Lifecycle.FindAll<T>()) return found;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Lifecycle.FindAll<T>()).ToArray();

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Cloner.Clone(original, null, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, true, position, rotation);
    }
}
