// Stand-in for the Unity engine: UnityEngine.Debug (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { throw new NotImplementedException(); }
		public static void Log(object message, Object context) { throw new NotImplementedException(); }
		public static void LogFormat(string format, params object[] args) { throw new NotImplementedException(); }
		public static void LogFormat(Object context, string format, params object[] args) { throw new NotImplementedException(); }
		public static void LogError(object message) { throw new NotImplementedException(); }
		public static void LogError(object message, Object context) { throw new NotImplementedException(); }
		public static void LogErrorFormat(string format, params object[] args) { throw new NotImplementedException(); }
		public static void LogException(Exception exception) { throw new NotImplementedException(); }
		public static void LogException(Exception exception, Object context) { throw new NotImplementedException(); }
		public static void LogWarning(object message) { throw new NotImplementedException(); }
		public static void LogWarning(object message, Object context) { throw new NotImplementedException(); }
		public static void LogWarningFormat(string format, params object[] args) { throw new NotImplementedException(); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { throw new NotImplementedException(); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { throw new NotImplementedException(); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { throw new NotImplementedException(); }
	}
}
