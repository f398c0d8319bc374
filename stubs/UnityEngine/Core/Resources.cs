// Stand-in for Unity's UnityEngine.Resources (assets the host registers under paths), not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

        // Host API: stands in for an asset file under a Resources folder.
        public static void Register(string path, Object asset) => assets.Add((path, asset));

        public static T Load<T>(string path) where T : Object
        {
            foreach ((string p, Object asset) in assets)
                if (p == path && asset is T t) return t;
            return null;
        }

        // Assets of type T at the path or under "path/", in registration order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = path.Length == 0 || path.EndsWith("/") ? path : path + "/";
            var found = new List<T>();
            foreach ((string p, Object asset) in assets)
                if ((p == path || p.StartsWith(folder)) && asset is T t) found.Add(t);
            return found.ToArray();
        }

        internal static void Reset() => assets.Clear();
    }
}
