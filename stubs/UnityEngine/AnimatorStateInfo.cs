// Stand-in for the Unity engine: UnityEngine.AnimatorStateInfo (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public float normalizedTime { get { throw new NotImplementedException(); } }
		public int fullPathHash { get { throw new NotImplementedException(); } }
	}
}
