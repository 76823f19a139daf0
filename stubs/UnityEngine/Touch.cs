// Stand-in for the Unity engine: UnityEngine.Touch (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get { throw new NotImplementedException(); } }
		public Vector2 position { get { throw new NotImplementedException(); } }
		public TouchPhase phase { get { throw new NotImplementedException(); } }
	}
}
