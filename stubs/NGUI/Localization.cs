// Stand-in for NGUI: Localization (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	public static string[] knownLanguages { get { throw new NotImplementedException(); } }
	public static string language { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
}
