// Stand-in for Unity's UnityEngine.Debug (writes lines to Console.Out), not the real engine.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + (message ?? "Null"));
        /// <summary>
        /// The context argument is ignored here, while Unity links the entry to that object.
        /// </summary>
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message ?? "Null"));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception);
    }
}
