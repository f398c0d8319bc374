// Stand-in for Unity's UnityEngine.Application (persistentDataPath only), not the real engine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string path;

        // Default: a folder of this process under the temp dir; created on get.
        public static string persistentDataPath
        {
            get
            {
                path ??= Path.Combine(Path.GetTempPath(), "UnityStandIn-" + Environment.ProcessId);
                Directory.CreateDirectory(path);
                return path;
            }
            set => path = value;
        }
    }
}
