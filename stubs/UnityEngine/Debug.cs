// Stand-in for UnityEngine.Debug (engine not available here): the console is standard error.
using System;

namespace UnityEngine
{
    public class Debug
    {
        /// <summary>
        /// Log and LogWarning print only while Engine.Verbose is set; Unity always writes them to
        /// its console.
        /// </summary>
        public static void Log(object message) { if (Engine.Verbose) Console.Error.WriteLine(message); }
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) { if (Engine.Verbose) Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message)
        {
            string s = message == null ? "Null" : message.ToString();
            Engine.Errors.Add(s);
            Console.Error.WriteLine("Error: " + s);
        }
        public static void LogError(object message, Object context) => LogError(message);
    }
}
