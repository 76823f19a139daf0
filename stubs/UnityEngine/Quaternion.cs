// Stand-in for the Unity engine: UnityEngine.Quaternion (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Quaternion
	{
		public static Quaternion identity { get { throw new NotImplementedException(); } }
		public static Quaternion Euler(float x, float y, float z) { throw new NotImplementedException(); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { throw new NotImplementedException(); }
		public static Vector3 operator *(Quaternion rotation, Vector3 point) { throw new NotImplementedException(); }
	}
}
