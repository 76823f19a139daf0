// Stand-in for the Unity engine: UnityEngine.LogType (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Exception = 4,
	}
}
