using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public static class Util
{
	public static long GetTime() { throw new NotImplementedException(); }
	public static int Random(int min, int max) { throw new NotImplementedException(); }
	public static string md5(byte[] data) { throw new NotImplementedException(); }
	public static string md5file(string file) { throw new NotImplementedException(); }
}
