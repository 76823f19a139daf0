using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class ResourceManager
{
	public static ResourceManager GetInstance() { throw new NotImplementedException(); }
	public static void ClearCache() { throw new NotImplementedException(); }
	public static GameObject LoadGO(string name, bool autoUnloadBundle, bool cachePrefab) { throw new NotImplementedException(); }
	public static UnityEngine.Object Load(string path, bool autoUnloadBundle) { throw new NotImplementedException(); }
	public static UnityEngine.Object Load(string path, Type type, bool autoUnloadBundle) { throw new NotImplementedException(); }
	public static byte[] FindResource(string path) { throw new NotImplementedException(); }
	public static byte[] ReadFileFromCachePath(string fileName) { throw new NotImplementedException(); }
	public static void SaveFileToCachePath(string fileName, byte[] data) { throw new NotImplementedException(); }
	public static Texture2D loadTexture2DFromFile(string name) { throw new NotImplementedException(); }
}
