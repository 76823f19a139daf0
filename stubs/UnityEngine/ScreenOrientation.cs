// Stand-in for the Unity engine: UnityEngine.ScreenOrientation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		LandscapeLeft = 3,
		AutoRotation = 5,
	}
}
