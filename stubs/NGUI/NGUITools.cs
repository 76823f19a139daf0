// Stand-in for NGUI: NGUITools (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static float iosVersion() { throw new NotImplementedException(); }
	public static T AddMissingComponent<T>(GameObject go) where T : Component { throw new NotImplementedException(); }
	public static GameObject AddChild(GameObject parent, GameObject prefab) { throw new NotImplementedException(); }
	public static T AddChild<T>(GameObject parent) where T : Component { throw new NotImplementedException(); }
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth) { throw new NotImplementedException(); }
	public static int CalculateNextDepth(GameObject go) { throw new NotImplementedException(); }
	public static void Destroy(UnityEngine.Object obj) { throw new NotImplementedException(); }
}
