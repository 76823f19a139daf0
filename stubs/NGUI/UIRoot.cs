// Stand-in for NGUI: UIRoot (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static float GetPixelSizeAdjustment(GameObject go) { throw new NotImplementedException(); }
}
