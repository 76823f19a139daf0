// Stand-in for the Unity engine: UnityEngine.GUISkin (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUISkin
	{
		public GUIStyle label { get { throw new NotImplementedException(); } }
		public GUIStyle button { get { throw new NotImplementedException(); } }
		public GUIStyle toggle { get { throw new NotImplementedException(); } }
	}
}
