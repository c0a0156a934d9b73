// Unity stand-in: UnityEngine.Debug (the log goes to standard output; drawing does nothing).
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception innerException) : base(message, innerException) { }
	}

	public sealed class Debug
	{
		/// <summary>
		/// Fixed to true here. Unity gives false in a release player build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static bool developerConsoleVisible { get; set; }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		internal static void Write(string condition, string stackTrace, LogType type)
		{
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
			Console.Out.WriteLine(prefix + condition);
			Application.RaiseLog(condition, stackTrace, type);
		}

		public static void Log(object message) { Write(Text(message), "", LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(Text(message), "", LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write(Text(message), "", LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogErrorFormat(Object context, string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception)
		{
			Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
			if (exception.StackTrace != null) Console.Out.WriteLine(exception.StackTrace);
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void Assert(bool condition) { if (!condition) Write("Assertion failed", "", LogType.Assert); }
		public static void Assert(bool condition, object message) { if (!condition) Write(Text(message), "", LogType.Assert); }
		public static void Assert(bool condition, string message) { if (!condition) Write(message, "", LogType.Assert); }
		public static void Assert(bool condition, object message, Object context) { Assert(condition, message); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		/// <summary>
		/// Does nothing here. Unity pauses the editor.
		/// </summary>
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
	}
}
