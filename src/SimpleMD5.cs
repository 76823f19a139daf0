using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public static class SimpleMD5
{
	public static string md5(byte[] data) { throw new NotImplementedException(); }
}
