// Stand-in for the Unity engine: UnityEngine.AnimatorUpdateMode (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		UnscaledTime = 2,
	}
}
