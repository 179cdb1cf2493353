// Stand-in for UnityEngine (Unity engine): Debug. Messages go to Application's log callbacks and, unless
// EngineLoop.LogToConsole is off, to the console.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public sealed class Debug
    {
        /// <summary>
        /// The value can be set here and is true unless changed. In Unity it is read-only and
        /// reflects whether the build is a development build.
        /// </summary>
        public static bool isDebugBuild { get; set; } = true;

        public static bool developerConsoleVisible { get; set; }

        static string ToText(object message)
        {
            if (message == null) return "Null";
            return message.ToString();
        }

        internal static void Emit(LogType type, string condition, string stackTrace)
        {
            if (stackTrace == null) stackTrace = Application.HasLogListeners ? new StackTrace(2, false).ToString() : "";
            if (EngineLoop.LogToConsole)
            {
                string prefix;
                switch (type)
                {
                    case LogType.Error: prefix = "[Error] "; break;
                    case LogType.Assert: prefix = "[Assert] "; break;
                    case LogType.Warning: prefix = "[Warning] "; break;
                    case LogType.Exception: prefix = "[Exception] "; break;
                    default: prefix = ""; break;
                }
                if (type == LogType.Log) Console.Out.WriteLine(condition);
                else if (type == LogType.Exception) Console.Error.WriteLine(prefix + condition + Environment.NewLine + stackTrace);
                else Console.Error.WriteLine(prefix + condition);
            }
            Application.DispatchLog(condition, stackTrace, type);
        }

        public static void Log(object message) { Emit(LogType.Log, ToText(message), null); }
        /// <summary>
        /// The context object is ignored. In Unity it links the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Emit(LogType.Log, ToText(message), null); }
        public static void LogFormat(string format, params object[] args) { Emit(LogType.Log, string.Format(format, args), null); }
        public static void LogFormat(Object context, string format, params object[] args) { Emit(LogType.Log, string.Format(format, args), null); }

        public static void LogWarning(object message) { Emit(LogType.Warning, ToText(message), null); }
        public static void LogWarning(object message, Object context) { Emit(LogType.Warning, ToText(message), null); }
        public static void LogWarningFormat(string format, params object[] args) { Emit(LogType.Warning, string.Format(format, args), null); }

        public static void LogError(object message) { Emit(LogType.Error, ToText(message), null); }
        public static void LogError(object message, Object context) { Emit(LogType.Error, ToText(message), null); }
        public static void LogErrorFormat(string format, params object[] args) { Emit(LogType.Error, string.Format(format, args), null); }

        public static void LogAssertion(object message) { Emit(LogType.Assert, ToText(message), null); }

        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) return;
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }

        public static void Assert(bool condition) { if (!condition) Emit(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Emit(LogType.Assert, ToText(message), null); }

        /// <summary>
        /// These draw nothing. In Unity the lines appear in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        /// <summary>
        /// Does nothing. In the Unity editor it pauses play mode.
        /// </summary>
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }
}
