// Stand-in for Unity's engine internals (live objects, messages, life cycle, destroys), not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static int DeferDepth, AssetDepth;
        private static readonly List<GameObject> building = new List<GameObject>();
        private static readonly List<Behaviour> startQueue = new List<Behaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Parameterless constructor (field initializers run) when there is one, else an uninitialized instance.
        internal static object Create(Type type, int depth = 0)
        {
            object o = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            if (o is Behaviour b) b.enabledFlag = true;
            Cloner.FillDefaults(o, depth);
            return o;
        }

        internal static bool NeedsRect(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t == typeof(RectTransform) || t.FullName == "UnityEngine.EventSystems.UIBehaviour" || t.FullName == "UnityEngine.Canvas")
                    return true;
            return false;
        }

        internal static void Register(GameObject go)
        {
            if (AssetDepth > 0) { go.isAsset = true; return; }
            go.scene = SceneManagement.SceneManager.activeIndex;
            Live.Add(go);
            if (DeferDepth > 0) { go.building = true; building.Add(go); }
        }

        internal static void Attached(Component c)
        {
            if (c.go.isAsset || !(c is Behaviour b)) return;
            Behaviours.Add(b);
            Sync(b);
        }

        // Objects built inside EngineLoop.Deferred get Awake/OnEnable once the build returns.
        internal static void EndDeferred()
        {
            if (DeferDepth > 0) return;
            GameObject[] built = building.ToArray();
            building.Clear();
            foreach (GameObject go in built) go.building = false;
            foreach (GameObject go in built) SyncOwn(go);
        }

        internal static void SyncTree(GameObject go)
        {
            SyncOwn(go);
            foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.go);
        }

        private static void SyncOwn(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Sync(b);
        }

        // Brings a behaviour's Awake / OnEnable / OnDisable state in line with its flags.
        internal static void Sync(Behaviour b)
        {
            GameObject go = b.go;
            if (go.isAsset || go.building || go.tearing || b.destroyed) return;
            if (!go.activeInHierarchy)
            {
                if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                if (b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                Sync(b);
                return;
            }
            if (b.enabledFlag && !b.enabledState)
            {
                b.enabledState = true;
                if (!b.started) startQueue.Add(b);
                Call(b, "OnEnable");
            }
            else if (!b.enabledFlag && b.enabledState)
            {
                b.enabledState = false;
                Call(b, "OnDisable");
            }
        }

        internal static void AwakeAsset(ScriptableObject so)
        {
            if (AssetDepth > 0) return;
            Call(so, "Awake");
            Call(so, "OnEnable");
        }

        internal static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                Behaviour[] due = startQueue.ToArray();
                startQueue.Clear();
                foreach (Behaviour b in due)
                {
                    if (b.started || !b.enabledState || b.destroyed) continue;
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (Behaviour b in Behaviours.ToArray())
                if (b.started && b.enabledState && !b.destroyed && !b.go.tearing) Call(b, message);
        }

        // The message method found first walking from the most derived class, called virtually.
        private static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            return methods[(type, name, args)] = found;
        }

        internal static object Call(object target, string name) => Invoke(target, Find(target.GetType(), name, 0), null);

        private static object Invoke(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        /// <summary>
        /// No error is logged here when no behaviour has the method. Unity's default,
        /// SendMessageOptions.RequireReceiver, logs one.
        /// </summary>
        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo one = Find(c.GetType(), name, 1);
                Type p = one?.GetParameters()[0].ParameterType;
                if (one != null && (p.IsInstanceOfType(value) || value == null && !p.IsValueType)) Invoke(c, one, new[] { value });
                else Invoke(c, Find(c.GetType(), name, 0), null);
            }
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in Live.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (Component c in go.components.ToArray()) if (c is T t && !c.destroyed) yield return t;
            }
        }

        internal static void Destroy(Object o)
        {
            if (Object.IsNull(o) || o.pendingDestroy) return;
            o.pendingDestroy = true;
            destroyQueue.Add(o);
        }

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] due = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in due) DestroyNow(o);
            }
        }

        /// <summary>
        /// An Object that is neither a GameObject nor a Component only gets its destroyed flag
        /// here, with no OnDisable or OnDestroy call. Unity sends both messages to a
        /// ScriptableObject it destroys.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                go.transform.parentT?.children.Remove(go.transform);
                TearDown(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                // A Transform passes over this branch and the next one, so destroying it does
                // nothing here. Unity logs an error instead.
                TearDown(c);
                c.go.components.Remove(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        private static void TearDown(GameObject go)
        {
            go.tearing = true;
            foreach (Component c in go.components.ToArray()) TearDown(c);
            foreach (Transform child in go.transform.children.ToArray()) TearDown(child.go);
            go.destroyed = true;
            if (!go.isAsset) Live.Remove(go);
        }

        private static void TearDown(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && !c.go.isAsset)
            {
                if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                // A reset wipes the world without messages, so nothing of the old world runs again.
                if (b.enabledState) { b.enabledState = false; if (!wiping) Call(b, "OnDisable"); }
                if (b.awoken && !wiping) Call(b, "OnDestroy");
                Behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        private static bool wiping;

        internal static void Reset()
        {
            wiping = true;
            foreach (GameObject go in Live.ToArray())
                if (!go.destroyed && go.transform.parentT is null) DestroyNow(go);
            wiping = false;
            Live.Clear();
            Behaviours.Clear();
            building.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            DeferDepth = AssetDepth = 0;
            Coroutines.Clear();
        }
    }
}
