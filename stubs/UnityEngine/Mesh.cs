// Stand-in for the Unity engine: UnityEngine.Mesh (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}
}
