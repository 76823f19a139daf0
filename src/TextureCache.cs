using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public static class TextureCache
{
	public static Texture LoadTexture(string name) { throw new NotImplementedException(); }
	public static Font LoadFont(string name) { throw new NotImplementedException(); }
	public static UIAtlas LoadUIFontAtlas(string name) { throw new NotImplementedException(); }
	public static void RemoveFromCache(string name) { throw new NotImplementedException(); }
}
