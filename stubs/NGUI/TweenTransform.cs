// Stand-in for NGUI: TweenTransform (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;
	public bool parentWhenFinished;
	public static TweenTransform Begin(GameObject go, float duration, Transform to) { throw new NotImplementedException(); }
	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to) { throw new NotImplementedException(); }
}
