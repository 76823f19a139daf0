// Stand-in for NGUI: UISpriteData (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
	public string name;
}
