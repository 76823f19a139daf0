// Stand-in for the Unity engine: UnityEngine.TouchPhase (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3,
	}
}
