// Stand-in for Unity's UnityEngine.Debug: writes to the console and counts logged errors and exceptions (Player.ErrorCount).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogError(object message)
        {
            Player.ErrorCount++;
            Write("Error: ", message);
        }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Player.ErrorCount++;
            Player.LastException = exception;
            Write("Exception: ", exception);
        }

        static void Write(string level, object message)
        {
            // While Player.Quiet is set, plain logs and warnings are dropped and only errors and
            // exceptions print; Unity's Debug has no such switch.
            if (Player.Quiet && level != "Error: " && level != "Exception: ") return;
            Console.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }
    }
}
