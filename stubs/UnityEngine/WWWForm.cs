// Stand-in for the Unity engine: UnityEngine.WWWForm (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		public WWWForm() { }
		public void AddField(string fieldName, string value) { throw new NotImplementedException(); }
		public void AddField(string fieldName, string value, System.Text.Encoding e) { throw new NotImplementedException(); }
	}
}
