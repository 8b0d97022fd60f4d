// Stand-in for the Unity engine API (not the real engine): UnityEngine.Debug. Messages go to
// the console and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Setting UNITY_DEBUG_BUILD ("1" or "true"), default false.</summary>
        public static bool isDebugBuild
        {
            get
            {
                // Read from an environment variable here; in Unity it follows the build type, not
                // the environment.
                string value = Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD");
                return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            }
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        public static void LogException(Exception exception)
        {
            string text = exception == null ? "Null" : exception.GetType().FullName + ": " + exception.Message;
            string stack = exception == null ? "" : (exception.ToString());
            Console.WriteLine("Exception: " + stack);
            Application.CallLogCallback(text, stack, LogType.Exception);
        }

        static void Write(LogType type, object message)
        {
            // Unity prints a null message as "Null".
            string text = message == null ? "Null" : message.ToString();
            string stack = "";
            switch (type)
            {
                case LogType.Warning:
                    Console.WriteLine("Warning: " + text);
                    break;
                case LogType.Error:
                    stack = new System.Diagnostics.StackTrace(2, false).ToString();
                    Console.WriteLine("Error: " + text);
                    break;
                default:
                    Console.WriteLine(text);
                    break;
            }
            Application.CallLogCallback(text, stack, type);
        }
    }
}
