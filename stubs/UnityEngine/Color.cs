// Stand-in for the Unity engine: UnityEngine.Color (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color
	{
		public float a;
		public Color(float r, float g, float b, float a) { }
		public static Color white { get { throw new NotImplementedException(); } }
		public static Color black { get { throw new NotImplementedException(); } }
		public static Color red { get { throw new NotImplementedException(); } }
		public static Color clear { get { throw new NotImplementedException(); } }
		public static Color Lerp(Color a, Color b, float t) { throw new NotImplementedException(); }
		public static Color operator *(Color a, float b) { throw new NotImplementedException(); }
	}
}
