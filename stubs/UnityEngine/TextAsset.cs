// Stand-in for the Unity engine: UnityEngine.TextAsset (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get { throw new NotImplementedException(); } }
		public byte[] bytes { get { throw new NotImplementedException(); } }
	}
}
