// Stand-in for UnityEngine.Debug (engine not available here): the console is standard error.
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message) { if (Engine.Verbose) Console.Error.WriteLine(message); }
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) { if (Engine.Verbose) Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message)
        {
            string s = message == null ? "Null" : message.ToString();
            Engine.Errors.Add(s);
            Console.Error.WriteLine("Error: " + s);
        }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Engine.LogException(exception);
        public static void LogException(Exception exception, Object context) => Engine.LogException(exception);
    }
}
