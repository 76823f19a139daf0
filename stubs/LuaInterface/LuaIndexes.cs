// Stand-in for the ulua bridge: LuaInterface.LuaIndexes (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
	public class LuaIndexes
	{
		public static int LUA_GLOBALSINDEX = -10002;
	}
}
