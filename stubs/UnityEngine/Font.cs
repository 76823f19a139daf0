// Stand-in for the Unity engine: UnityEngine.Font (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Font : Object
	{
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { throw new NotImplementedException(); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style) { throw new NotImplementedException(); }
	}
}
