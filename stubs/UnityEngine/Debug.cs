// Stand-in for Unity's UnityEngine.Debug: writes the log to the standard error stream (the player's log).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("Log", message, null); }
        public static void Log(object message, Object context) { Write("Log", message, context); }
        public static void LogWarning(object message) { Write("Warning", message, null); }
        public static void LogWarning(object message, Object context) { Write("Warning", message, context); }
        public static void LogError(object message) { Write("Error", message, null); }
        public static void LogError(object message, Object context) { Write("Error", message, context); }
        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args), null); }
        public static void LogFormat(Object context, string format, params object[] args) { Write("Log", string.Format(format, args), context); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args), null); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write("Warning", string.Format(format, args), context); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args), null); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write("Error", string.Format(format, args), context); }
        public static void LogException(Exception exception) { Write("Exception", exception, null); }
        public static void LogException(Exception exception, Object context) { Write("Exception", exception, context); }

        /* A release player, unless the host starts a development build (it sets this before the game's classes load; Unity
           has no setter); a test may make its own isolated copy a development build. */
        public static bool isDebugBuild { get; set; }
        public static bool developerConsoleVisible { get; set; }

        public static void ClearDeveloperConsole() { }

        /* Debug lines are drawn only in the editor's scene view: nothing to do. */
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }

        /* Pauses the editor, or breaks into an attached debugger. */
        public static void Break() { DebugBreak(); }

        public static void DebugBreak()
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }

        private static void Write(string level, object message, Object context)
        {
            string where = ReferenceEquals(context, null) ? string.Empty : " [" + context.name + "]";
            Console.Error.WriteLine("{0}: {1}{2}", level, message, where);
            LogType type = level == "Log" ? LogType.Log : level == "Warning" ? LogType.Warning : level == "Error" ? LogType.Error : LogType.Exception;
            Application.RaiseLog(Convert.ToString(message), Environment.StackTrace, type);
        }
    }
}
