// Stand-in for UnityEngine.Debug (the Unity engine is not available here): writes to standard error,
// so that standard output carries only what the host prints.
using System;

namespace UnityEngine {
    public static class Debug {
        public static void Log(object message) { Console.Error.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public class UnityException : Exception {
        public UnityException(string message) : base(message) { }
    }

    public class MissingReferenceException : Exception {
        public MissingReferenceException(string message) : base(message) { }
    }
}
