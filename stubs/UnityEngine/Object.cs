// Stand-in for the Unity engine: UnityEngine.Object (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get { throw new NotImplementedException(); } }
		public int GetInstanceID() { throw new NotImplementedException(); }
		public static void Destroy(Object obj) { throw new NotImplementedException(); }
		public static void DestroyImmediate(Object obj) { throw new NotImplementedException(); }
		public static void DontDestroyOnLoad(Object target) { throw new NotImplementedException(); }
		public static Object Instantiate(Object original) { throw new NotImplementedException(); }
		public static implicit operator bool(Object exists) { throw new NotImplementedException(); }
		public static bool operator ==(Object x, Object y) { throw new NotImplementedException(); }
		public static bool operator !=(Object x, Object y) { throw new NotImplementedException(); }
	}
}
