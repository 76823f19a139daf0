// Stand-in for the Unity engine: UnityEngine.CharacterInfo (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct CharacterInfo
	{
		public float width;
	}
}
