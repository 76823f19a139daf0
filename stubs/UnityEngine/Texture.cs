// Stand-in for the Unity engine: UnityEngine.Texture (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get { throw new NotImplementedException(); } }
		public int height { get { throw new NotImplementedException(); } }
	}
}
