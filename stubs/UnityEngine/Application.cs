// Stand-in for the Unity engine: UnityEngine.Application. Paths, platform and reachability have setters for hosts and tests.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		static string s_persistentDataPath;
		[ThreadStatic] static bool s_inLog;

		public static string dataPath { get; set; }
		public static RuntimePlatform platform { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		public static int targetFrameRate { get; set; }

		// Created when asked for, as the engine guarantees it exists.
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
			set { s_persistentDataPath = value; }
		}

		static Application()
		{
			ResetStatics();
		}

		static void ResetStatics()
		{
			dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
			s_persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn-" + Environment.UserName, "Persistent");
			platform = RuntimePlatform.WindowsPlayer;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
			logMessageReceived = null;
		}

		// A handler that throws or logs again does not stop the log.
		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback handlers = logMessageReceived;
			if (handlers == null || s_inLog)
				return;
			s_inLog = true;
			try
			{
				foreach (LogCallback h in handlers.GetInvocationList())
				{
					try
					{
						h(condition, stackTrace, type);
					}
					catch (Exception e)
					{
						Console.Error.WriteLine(e);
					}
				}
			}
			finally
			{
				s_inLog = false;
			}
		}
	}
}
