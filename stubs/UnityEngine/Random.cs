// Stand-in for the Unity engine: UnityEngine.Random (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Random
	{
		public static float Range(float min, float max) { throw new NotImplementedException(); }
	}
}
