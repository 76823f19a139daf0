// Stand-in for the Unity engine: UnityEngine.Keyframe (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value, float inTangent, float outTangent) { }
	}
}
