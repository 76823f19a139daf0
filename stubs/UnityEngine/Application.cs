// Stand-in for the Unity engine: UnityEngine.Application (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public static event LogCallback logMessageReceived;
		public static string dataPath { get { throw new NotImplementedException(); } }
		public static string persistentDataPath { get { throw new NotImplementedException(); } }
		public static RuntimePlatform platform { get { throw new NotImplementedException(); } }
		public static NetworkReachability internetReachability { get { throw new NotImplementedException(); } }
		public static int targetFrameRate { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
	}
}
