// Stand-in for Unity's UnityEngine.Debug: writes to the console and counts logged errors and exceptions (Player.ErrorCount).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }

        public static void LogError(object message)
        {
            Player.ErrorCount++;
            Write("Error: ", message);
        }

        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Player.ErrorCount++;
            Player.LastException = exception;
            Write("Exception: ", exception);
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void Assert(bool condition)
        {
            if (!condition) LogError("Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) LogError(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        static void Write(string level, object message)
        {
            if (Player.Quiet && level != "Error: " && level != "Exception: ") return;
            Console.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }
    }
}
