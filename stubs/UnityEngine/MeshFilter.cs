// Stand-in for the Unity engine: UnityEngine.MeshFilter (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get { throw new NotImplementedException(); } }
	}
}
