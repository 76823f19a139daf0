// Stand-in for the Unity engine: UnityEngine.AnimationCurve (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationCurve
	{
		public AnimationCurve(params Keyframe[] keys) { }
	}
}
