using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public static class MathUtil
{
	public static double Calucate(string expression) { throw new NotImplementedException(); }
}
