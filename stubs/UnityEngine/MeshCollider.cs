// Stand-in for the Unity engine: UnityEngine.MeshCollider (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class MeshCollider : Component
	{
		public Mesh sharedMesh { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}
}
