// Stand-in for the ulua bridge: LuaInterface.ObjectTranslator (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
	public class ObjectTranslator
	{
		public readonly Dictionary<int, object> objects;
		public LuaTable getTable(IntPtr luaState, int index) { throw new NotImplementedException(); }
	}
}
