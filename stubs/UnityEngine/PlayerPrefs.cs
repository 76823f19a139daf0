// Stand-in for the Unity engine: UnityEngine.PlayerPrefs (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public static bool HasKey(string key) { throw new NotImplementedException(); }
		public static int GetInt(string key) { throw new NotImplementedException(); }
		public static void SetInt(string key, int value) { throw new NotImplementedException(); }
		public static string GetString(string key) { throw new NotImplementedException(); }
		public static void SetString(string key, string value) { throw new NotImplementedException(); }
	}
}
