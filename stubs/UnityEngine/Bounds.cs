// Stand-in for the Unity engine: UnityEngine.Bounds (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 size { get { throw new NotImplementedException(); } }
		public Vector3 min { get { throw new NotImplementedException(); } }
		public Vector3 max { get { throw new NotImplementedException(); } }
	}
}
