// Stand-in for the Unity engine: UnityEngine.ScreenOrientation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}
}
