// Stand-in for the Unity engine: UnityEngine.Mathf and UnityEngine.Random.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = 3.14159274F;
		public const float Deg2Rad = 0.0174532924F;
		public const float Rad2Deg = 57.29578F;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		// Halves go to the even neighbour, as the engine's Round does.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static bool Approximately(float a, float b) { return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.1E-44f * 8); }
	}

	public static class Random
	{
		static readonly System.Random s_random = new System.Random();

		// Both ends included.
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
		// The upper end excluded.
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
	}
}
