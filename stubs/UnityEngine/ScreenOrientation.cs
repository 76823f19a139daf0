// Stand-in for the Unity engine: UnityEngine.ScreenOrientation (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		AutoRotation = 5,
	}
}
