// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static Scene GetActiveScene() { throw new NotImplementedException(); }
		public static UnityEngine.AsyncOperation LoadSceneAsync(string sceneName) { throw new NotImplementedException(); }
	}
}
