// Plain stand-in for Unity's Debug: each log prints one line to standard output (warnings, errors
// and exceptions with a prefix) and raises Application.logMessageReceived. Nothing is drawn.
using System;

namespace UnityEngine
{
    /// <summary>The kind of a log message, as passed to Application.logMessageReceived.</summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    /// <summary>Logging to standard output.</summary>
    public static class Debug
    {
        private static bool raising;

        public static void Log(object message)
        {
            Write(Text(message), "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(Text(message), "", LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(Text(message), "", LogType.Error);
        }

        /// <summary>The context object only selects the object in Unity's editor; it is ignored.</summary>
        public static void LogError(object message, Object context)
        {
            Write(Text(message), "", LogType.Error);
        }

        /// <summary>Prints "Type: message" and the innermost stack frame on one line.</summary>
        public static void LogException(Exception exception)
        {
            string condition = exception.GetType().Name + ": " + exception.Message;
            string stack = exception.StackTrace ?? "";
            Write(condition, stack, LogType.Exception);
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(string condition, string stackTrace, LogType type)
        {
            string line;
            switch (type)
            {
                case LogType.Warning:
                    line = "LogWarning: " + condition;
                    break;
                case LogType.Error:
                case LogType.Assert:
                    line = "LogError: " + condition;
                    break;
                case LogType.Exception:
                    string first = stackTrace.Split('\n')[0].Trim();
                    line = "LogException: " + condition + (first.Length > 0 ? " (" + first + ")" : "");
                    break;
                default:
                    line = condition;
                    break;
            }
            Console.Out.WriteLine(line);
            if (raising)
            {
                return;
            }
            raising = true;
            try
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            catch (Exception)
            {
            }
            finally
            {
                raising = false;
            }
        }
    }
}
