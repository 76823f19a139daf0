// Stand-in for the ulua bridge: LuaInterface.LuaState (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
	public class LuaState
	{
		public LuaFunction GetFunction(string fullPath) { throw new NotImplementedException(); }
	}
}
