// Stand-in for the Unity engine: UnityEngine.AssetBundle (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects) { throw new NotImplementedException(); }
		public Object LoadAsset(string name) { throw new NotImplementedException(); }
		public Object LoadAsset(string name, Type type) { throw new NotImplementedException(); }
		public Object[] LoadAllAssets() { throw new NotImplementedException(); }
		public static AssetBundle LoadFromFile(string path) { throw new NotImplementedException(); }
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { throw new NotImplementedException(); }
		public static AssetBundle LoadFromMemory(byte[] binary) { throw new NotImplementedException(); }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { throw new NotImplementedException(); }
	}
}
