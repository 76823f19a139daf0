// Stand-in for the Unity engine: UnityEngine.SceneManagement.Scene (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { throw new NotImplementedException(); } }
	}
}
