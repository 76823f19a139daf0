// Stand-in for the Unity engine: UnityEngine.Shader (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { throw new NotImplementedException(); }
		public static int PropertyToID(string name) { throw new NotImplementedException(); }
		public static void EnableKeyword(string keyword) { throw new NotImplementedException(); }
	}
}
