using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public static class ToolUA
{
	public static int StrToInt(string str) { throw new NotImplementedException(); }
}
