// Stand-in for the Unity engine: UnityEngine.RaycastHit (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get { throw new NotImplementedException(); } }
	}
}
