// Stand-in for the Unity engine: UnityEngine.SkinnedMeshRenderer (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get { throw new NotImplementedException(); } }
		public Transform rootBone { get { throw new NotImplementedException(); } }
	}
}
