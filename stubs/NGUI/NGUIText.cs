// Stand-in for NGUI: NGUIText (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUIText
{
	public static int rectWidth;
	public static int rectHeight;
	public static string StripSymbols(string text) { throw new NotImplementedException(); }
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}
