// Stand-in for the Unity engine: UnityEngine.AnimationClip (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length { get { throw new NotImplementedException(); } }
	}
}
