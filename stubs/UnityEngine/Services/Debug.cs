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
                string value = Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD");
                return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            }
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }

        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            string text = exception == null ? "Null" : exception.GetType().FullName + ": " + exception.Message;
            string stack = exception == null ? "" : (exception.ToString());
            Console.WriteLine("Exception: " + stack);
            Application.CallLogCallback(text, stack, LogType.Exception);
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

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
