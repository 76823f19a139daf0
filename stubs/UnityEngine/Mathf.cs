// Stand-in for the Unity engine: UnityEngine.Mathf (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = 0.0174532924F;
		public static float Abs(float f) { throw new NotImplementedException(); }
		public static int Abs(int value) { throw new NotImplementedException(); }
		public static float Sin(float f) { throw new NotImplementedException(); }
		public static float Lerp(float a, float b, float t) { throw new NotImplementedException(); }
		public static float Clamp(float value, float min, float max) { throw new NotImplementedException(); }
		public static float Clamp01(float value) { throw new NotImplementedException(); }
		public static float Round(float f) { throw new NotImplementedException(); }
	}
}
