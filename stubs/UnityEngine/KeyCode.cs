// Stand-in for the Unity engine: UnityEngine.KeyCode (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13,
		KeypadEnter = 271,
	}
}
