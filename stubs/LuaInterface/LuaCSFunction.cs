// Stand-in for the ulua bridge: LuaInterface.LuaCSFunction (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
	public delegate int LuaCSFunction(IntPtr luaState);
}
