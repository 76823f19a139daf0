// Stand-in for the Unity engine: UnityEngine.WWW (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		public WWW(string url) { }
		public WWW(string url, WWWForm form) { }
		public WWW(string url, byte[] postData) { }
		public bool isDone { get { throw new NotImplementedException(); } }
		public string error { get { throw new NotImplementedException(); } }
		public string text { get { throw new NotImplementedException(); } }
		public byte[] bytes { get { throw new NotImplementedException(); } }
		public void Dispose() { throw new NotImplementedException(); }
		public static string EscapeURL(string s) { throw new NotImplementedException(); }
	}
}
