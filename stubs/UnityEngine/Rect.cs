// Stand-in for the Unity engine: UnityEngine.Rect (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
		public bool Contains(Vector2 point) { throw new NotImplementedException(); }
	}
}
