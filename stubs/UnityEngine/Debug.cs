// Stands in for UnityEngine.Debug and its logger: writes to the console, filtered by logger.filterLogType,
// and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public partial class Logger
	{
		public LogType filterLogType { get; set; } = LogType.Log;
		public bool logEnabled { get; set; } = true;
		public bool IsLogTypeAllowed(LogType type)
		{
			return logEnabled && (type == LogType.Exception ? LogType.Error : type) <= filterLogType;
		}
	}

	public static partial class Debug
	{
		static readonly Logger unityLogger = new Logger();
		public static Logger logger { get { return unityLogger; } }
		public static bool isDebugBuild { get { return false; } }

		internal static void Write(LogType type, string message, string stackTrace)
		{
			if (!unityLogger.IsLogTypeAllowed(type)) return;
			(type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? message : type + ": " + message);
			Application.RaiseLog(message, stackTrace, type);
		}
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, Text(message), Environment.StackTrace); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", Environment.StackTrace); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Text(message), Environment.StackTrace); }
		/// <summary>
		/// DrawLine, DrawRay and Break do nothing here, while in the Unity Editor they draw in the
		/// Scene view and pause play mode.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}
}
