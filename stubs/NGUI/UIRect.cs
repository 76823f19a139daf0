// Stand-in for NGUI: UIRect (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public float alpha { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top) { throw new NotImplementedException(); }
}
