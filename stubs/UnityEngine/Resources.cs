// Stand-in for the Unity engine: UnityEngine.Resources (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { throw new NotImplementedException(); }
		public static Object Load(string path, Type systemTypeInstance) { throw new NotImplementedException(); }
		public static T Load<T>(string path) where T : Object { throw new NotImplementedException(); }
		public static ResourceRequest LoadAsync(string path) { throw new NotImplementedException(); }
		public static ResourceRequest LoadAsync(string path, Type type) { throw new NotImplementedException(); }
		public static AsyncOperation UnloadUnusedAssets() { throw new NotImplementedException(); }
	}
}
