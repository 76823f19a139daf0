// Stand-in for NGUI: UIGeometry (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGeometry
{
	public BetterList<Vector3> verts;
	public BetterList<Color> cols;
}
