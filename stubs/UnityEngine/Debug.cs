// Stand-in for the Unity engine: UnityEngine.Debug. Every log goes to the console (errors to stderr) and to
// Application.logMessageReceived.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Prints each message, with errors, exceptions and asserts going to stderr, then raises the
	/// log event with a stack trace.
	/// </summary>
	public static class Debug
	{
		// A development build; the host sets it (a release player by default).
		public static bool isDebugBuild { get; set; }

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			bool error = type == LogType.Error || type == LogType.Exception || type == LogType.Assert;
			(error ? Console.Error : Console.Out).WriteLine(text);
			Application.RaiseLog(text, stackTrace ?? new System.Diagnostics.StackTrace(2, false).ToString(), type);
		}

		public static void Log(object message) { Write(LogType.Log, message, null); }
		/// <summary>
		/// The context object is ignored here; Unity uses it to point at the object in the editor
		/// console.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
		public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }

		// Lines are drawn only in the editor's scene view.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}
}
