// Stand-in for the Unity engine: UnityEngine.BoxCollider (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class BoxCollider : Component
	{
		public Vector3 size { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Vector3 center { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}
}
