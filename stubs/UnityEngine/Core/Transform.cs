// Stand-in for Unity's UnityEngine.Transform (hierarchy; world position = parent position + local), not the real engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion rot = Quaternion.identity;
        internal Vector3 scale = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 position
        {
            get => parentT is null ? localPos : parentT.position + localPos;
            set => localPos = parentT is null ? value : value - parentT.position;
        }
        /// <summary>
        /// Unlike Unity, where rotation combines the parents' rotations with the local one, this
        /// reads and writes one stored value whatever the hierarchy.
        /// </summary>
        public Quaternion rotation { get => rot; set => rot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here; Unity throws a
        /// UnityException instead.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent is null && parentT is null) return;
            for (Transform t = parent; t != null; t = t.parentT)
                if (t == (object)this) { Debug.LogError("SetParent would make a loop"); return; }
            Vector3 world = position;
            bool wasActive = go.activeInHierarchy;
            GameObject oldRoot = Root().go;
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            if (parent is null) go.scene = oldRoot.scene;
            if (worldPositionStays) position = world;
            if (go.activeInHierarchy != wasActive) Lifecycle.SyncTree(go);
        }

        internal Transform Root()
        {
            Transform t = this;
            while (t.parentT != null) t = t.parentT;
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
