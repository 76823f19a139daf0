// Stand-in for the ulua bridge: LuaInterface.LuaFunction (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
	public class LuaFunction : IDisposable
	{
		public object[] Call(params object[] args) { throw new NotImplementedException(); }
		public bool isDisposed() { throw new NotImplementedException(); }
		public void Release() { throw new NotImplementedException(); }
		public void Dispose() { throw new NotImplementedException(); }
	}
}
