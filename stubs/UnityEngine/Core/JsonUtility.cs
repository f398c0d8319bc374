// Stand-in for Unity's UnityEngine.JsonUtility (Newtonsoft.Json with Unity's field rules), not the real engine.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj is null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);

        /// <summary>
        /// Newtonsoft also reads top-level arrays and primitives here, which Unity's FromJson
        /// rejects with an ArgumentException.
        /// </summary>
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, Settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
        }

        // Fields only: public or [SerializeField]/[SerializeReference], not static/readonly/[NonSerialized];
        // values of plain, [Serializable] or engine struct types, and lists/arrays of them.
        // References to UnityEngine.Object are left out.
        private sealed class UnityFieldResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(object) || t.IsArray ||
                    Nullable.GetUnderlyingType(t) != null || IsList(t))
                    return base.CreateContract(t);
                JsonObjectContract c = CreateObjectContract(t);
                if (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(t);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
                {
                    c.OnSerializingCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    c.OnDeserializedCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return c;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                var props = new List<JsonProperty>();
                var names = new HashSet<string>();
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool byRef = f.IsDefined(typeof(SerializeReference));
                        // Unity writes UnityEngine.Object fields as instance IDs, so here such
                        // fields are dropped where Unity would keep them.
                        if (!Cloner.IsSerialized(f) || !(byRef ? !IsUnityObject(f.FieldType) : CanWrite(f.FieldType, true)) || !names.Add(f.Name))
                            continue;
                        JsonProperty p = CreateProperty(f, memberSerialization);
                        p.Readable = p.Writable = true;
                        p.Ignored = false;
                        if (byRef) p.TypeNameHandling = p.ItemTypeNameHandling = TypeNameHandling.Auto;
                        props.Add(p);
                    }
                return props;
            }

            private static bool IsUnityObject(Type t) => typeof(Object).IsAssignableFrom(t);
            private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

            private static bool CanWrite(Type t, bool allowList)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (t.IsArray || IsList(t))
                    return allowList && CanWrite(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], false);
                return !IsUnityObject(t) && !t.IsAbstract && !t.IsInterface && Cloner.IsSerializableType(t);
            }
        }
    }
}
