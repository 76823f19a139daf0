// Stand-in for the Unity engine: UnityEngine.WaitForSeconds (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		public WaitForSeconds(float seconds) { }
	}
}
