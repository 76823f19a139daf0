// Stand-in for NGUI: BetterList<T> (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
	public T[] buffer;
	public int size;
	public T this[int i] { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
}
