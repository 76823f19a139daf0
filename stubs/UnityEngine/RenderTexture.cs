// Stand-in for the Unity engine: UnityEngine.RenderTexture (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}
}
