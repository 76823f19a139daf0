// Stand-in for the ulua bridge: LuaField (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public struct LuaField
{
	public LuaField(string str, LuaCSFunction g, LuaCSFunction s) { }
}
