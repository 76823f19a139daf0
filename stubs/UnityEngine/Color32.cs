// Stand-in for the Unity engine: UnityEngine.Color32 (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;
		public Color32(byte r, byte g, byte b, byte a) { }
	}
}
