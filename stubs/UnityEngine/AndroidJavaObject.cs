// Stand-in for the Unity engine: UnityEngine.AndroidJavaObject (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args) { throw new NotImplementedException(); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { throw new NotImplementedException(); }
		public void CallStatic(string methodName, params object[] args) { throw new NotImplementedException(); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { throw new NotImplementedException(); }
		public void Dispose() { throw new NotImplementedException(); }
	}
}
