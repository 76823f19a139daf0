// Stand-in for the Unity engine: UnityEngine.TextureFormat (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
	}
}
