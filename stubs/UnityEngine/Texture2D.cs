// Stand-in for the Unity engine: UnityEngine.Texture2D (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }
		public bool LoadImage(byte[] data) { throw new NotImplementedException(); }
		public void ReadPixels(Rect source, int destX, int destY) { throw new NotImplementedException(); }
		public void Apply() { throw new NotImplementedException(); }
	}
}
