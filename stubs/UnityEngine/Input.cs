// Stand-in for the Unity engine: UnityEngine.Input (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get { throw new NotImplementedException(); } }
		public static Vector3 mousePosition { get { throw new NotImplementedException(); } }
		public static Touch GetTouch(int index) { throw new NotImplementedException(); }
		public static bool GetKeyDown(KeyCode key) { throw new NotImplementedException(); }
		public static bool GetMouseButton(int button) { throw new NotImplementedException(); }
		public static bool GetMouseButtonDown(int button) { throw new NotImplementedException(); }
		public static bool GetMouseButtonUp(int button) { throw new NotImplementedException(); }
	}
}
