// Stand-in for the Unity engine: UnityEngine.Ray (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin { get { throw new NotImplementedException(); } }
		public Vector3 direction { get { throw new NotImplementedException(); } }
	}
}
