// Stand-in for Unity's UnityEngine.Debug: the console messages go to Engine.Log (standard output by default).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Engine.Log?.Invoke(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Engine.Log?.Invoke("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Engine.Log?.Invoke("Error: " + Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        /// <summary>
        /// Goes through Engine.Report, which counts it and logs a repeated exception only once;
        /// Unity logs every call.
        /// </summary>
        public static void LogException(Exception exception) => Engine.Report(exception, "Debug.LogException");
    }
}
