// Stand-in for the Unity engine: UnityEngine.RuntimeAnimatorController (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get { throw new NotImplementedException(); } }
	}
}
