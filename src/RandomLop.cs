using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class RandomLop
{
	public RandomLop() { }
	public RandomLop(long seed) { }
	public void setSeed(long seed) { throw new NotImplementedException(); }
	public int getIndex() { throw new NotImplementedException(); }
	public int nextInt() { throw new NotImplementedException(); }
	public int nextInt(int n) { throw new NotImplementedException(); }
	public bool hit(int a, int b) { throw new NotImplementedException(); }
	public int getCount(int a, int b) { throw new NotImplementedException(); }
}
