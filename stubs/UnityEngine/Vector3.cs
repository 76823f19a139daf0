// Stand-in for the Unity engine: UnityEngine.Vector3 (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) { }
		public Vector3(float x, float y) { }
		public static Vector3 zero { get { throw new NotImplementedException(); } }
		public static Vector3 one { get { throw new NotImplementedException(); } }
		public static Vector3 forward { get { throw new NotImplementedException(); } }
		public float magnitude { get { throw new NotImplementedException(); } }
		public Vector3 normalized { get { throw new NotImplementedException(); } }
		public void Set(float newX, float newY, float newZ) { throw new NotImplementedException(); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { throw new NotImplementedException(); }
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) { throw new NotImplementedException(); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { throw new NotImplementedException(); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { throw new NotImplementedException(); }
		public static Vector3 operator *(Vector3 a, float d) { throw new NotImplementedException(); }
		public static bool operator ==(Vector3 lhs, Vector3 rhs) { throw new NotImplementedException(); }
		public static bool operator !=(Vector3 lhs, Vector3 rhs) { throw new NotImplementedException(); }
	}
}
