// Stand-in for the ulua bridge: LuaInterface.LuaTypes (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
	public enum LuaTypes
	{
		LUA_TSTRING = 4,
		LUA_TTABLE = 5,
		LUA_TUSERDATA = 7,
	}
}
