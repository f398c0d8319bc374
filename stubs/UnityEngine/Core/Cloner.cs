// Stand-in for Unity's Instantiate (copies the serialized fields of a whole hierarchy), not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly Engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                var copy = (Object)Lifecycle.Create(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) Lifecycle.AwakeAsset(so);
                return copy;
            }
            Lifecycle.DeferDepth++;
            try
            {
                GameObject root = Build(source, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c)
                        CopyFields(c, pair.Value, map);
                root.name = source.name + "(Clone)";
                Transform t = root.transform;
                if (parent != null)
                {
                    t.parentT = parent;
                    parent.children.Add(t);
                }
                else t.localPos = source.transform.position;
                if (placed)
                {
                    t.position = position;
                    t.rot = rotation;
                }
                return (Object)map[original];
            }
            finally
            {
                Lifecycle.DeferDepth--;
                Lifecycle.EndDeferred();
            }
        }

        private static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, activeFlag = src.activeFlag };
            if (src.transform is RectTransform) dst.EnsureRectTransform();
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPos = src.transform.localPos;
            dst.transform.rot = src.transform.rot;
            dst.transform.scale = src.transform.scale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Lifecycle.Create(c.GetType());
                copy.go = dst;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                dst.components.Add(copy);
                map[c] = copy;
                Lifecycle.Attached(copy);
            }
            foreach (Transform child in src.transform.children)
            {
                Transform ct = Build(child.go, map).transform;
                ct.parentT = dst.transform;
                dst.transform.children.Add(ct);
            }
            return dst;
        }

        // Unity's rule: public or [SerializeField]/[SerializeReference], not static, readonly or [NonSerialized].
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute)) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference)));

        // A class or struct whose fields Unity serializes: [Serializable] ones of the game, and engine ones.
        internal static bool IsSerializableType(Type t) =>
            (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == Engine) &&
            !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);

        // As Unity's serializer: a game field left null gets an empty string, array or list, or a new
        // serializable class (UnityEvent, LocalizedString...); object references stay null.
        internal static void FillDefaults(object o, int depth)
        {
            for (Type t = o.GetType(); t != null && t.Assembly != Engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!IsSerialized(f) || f.IsDefined(typeof(SerializeReference)) || f.GetValue(o) != null) continue;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (depth < 7 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && IsSerializableType(ft))
                        f.SetValue(o, Lifecycle.Create(ft, depth + 1));
                }
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && !CoreBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) && TryCopy(f.GetValue(src), t.Assembly == Engine, map, out object value))
                        f.SetValue(dst, value);
        }

        // Their state is cloned by Build, not copied field by field.
        private static readonly HashSet<Type> CoreBases = new HashSet<Type>
        {
            typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour),
            typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(GameObject)
        };

        private static bool TryCopy(object v, bool engineField, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            if (v is null || v is string) return true;
            if (v is Object o) { copy = map.TryGetValue(o, out object m) ? m : o; return true; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is decimal) return true;
            if (v is Delegate) return false;
            if (t.IsValueType && t.Assembly == Engine) return true;
            if (!t.IsValueType && map.TryGetValue(v, out copy)) return true;
            if (v is Array a)
            {
                Array arr = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy = arr;
                for (int i = 0; i < a.Length; i++)
                    if (TryCopy(a.GetValue(i), engineField, map, out object e)) arr.SetValue(e, i);
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || engineField && v is IDictionary)
            {
                object list = Activator.CreateInstance(t);
                map[v] = copy = list;
                if (v is IDictionary d)
                {
                    foreach (DictionaryEntry e in d)
                        if (TryCopy(e.Key, true, map, out object k) && TryCopy(e.Value, true, map, out object val)) ((IDictionary)list)[k] = val;
                }
                else
                {
                    foreach (object e in (IList)v)
                        if (TryCopy(e, engineField, map, out object item)) ((IList)list).Add(item);
                }
                return true;
            }
            if (!IsSerializableType(t)) return false;
            copy = Lifecycle.Create(t);
            // Through the map, fields that referenced the same object share one copy and cycles
            // are kept, while Unity's serializer gives each field its own copy of a plain
            // serializable class unless the field is marked [SerializeReference].
            if (!t.IsValueType) map[v] = copy;
            CopyFields(v, copy, map);
            return true;
        }
    }
}
