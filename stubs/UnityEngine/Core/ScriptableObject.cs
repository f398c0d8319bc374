// Stand-in for Unity's UnityEngine.ScriptableObject, not the real engine.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        // Awake and OnEnable as Unity calls them on creation (not for assets built in EngineLoop.Asset).
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Lifecycle.Create(typeof(T));
            Lifecycle.AwakeAsset(so);
            return so;
        }
    }
}
