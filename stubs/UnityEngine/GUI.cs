// Stand-in for the Unity engine: UnityEngine.GUI (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin { get { throw new NotImplementedException(); } }
		public static Color color { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public static bool Toggle(Rect position, bool value, GUIContent content) { throw new NotImplementedException(); }
		public static bool Toggle(Rect position, bool value, string text) { throw new NotImplementedException(); }
		public static void Box(Rect position, string text) { throw new NotImplementedException(); }
		public static void Label(Rect position, string text) { throw new NotImplementedException(); }
		public static bool Button(Rect position, string text) { throw new NotImplementedException(); }
	}
}
