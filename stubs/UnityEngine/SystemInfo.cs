// Stand-in for the Unity engine: UnityEngine.SystemInfo (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { throw new NotImplementedException(); } }
		public static string deviceUniqueIdentifier { get { throw new NotImplementedException(); } }
	}
}
