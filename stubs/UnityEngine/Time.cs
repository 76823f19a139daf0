// Stand-in for the Unity engine: UnityEngine.Time (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { throw new NotImplementedException(); } }
		public static float time { get { throw new NotImplementedException(); } }
		public static float realtimeSinceStartup { get { throw new NotImplementedException(); } }
		public static float timeScale { get { throw new NotImplementedException(); } }
		public static int frameCount { get { throw new NotImplementedException(); } }
	}
}
