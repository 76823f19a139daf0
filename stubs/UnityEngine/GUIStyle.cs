// Stand-in for the Unity engine: UnityEngine.GUIStyle (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUIStyle
	{
		public int fontSize { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}
}
