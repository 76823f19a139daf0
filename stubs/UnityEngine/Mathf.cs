// Stand-in for the Unity engine: UnityEngine.Mathf and UnityEngine.Random.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = 0.0174532924F;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		// Halves go to the even neighbour, as the engine's Round does.
		public static float Round(float f) { return (float)Math.Round(f); }
	}

	public static class Random
	{
		static readonly System.Random s_random = new System.Random();

		// Both ends included.
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
	}
}
