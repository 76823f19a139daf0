// Stand-in for the ulua bridge: LuaInterface.LuaTable (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
	public class LuaTable : IDisposable
	{
		public ICollection Keys { get { throw new NotImplementedException(); } }
		public ICollection Values { get { throw new NotImplementedException(); } }
		public void Dispose() { throw new NotImplementedException(); }
	}
}
