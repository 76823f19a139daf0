// Stand-in for NGUI: UITweener (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public UIEffect uiEffect;
	public float delay;
	public Style style;
	public AnimationCurve animationCurve;
	public void ResetToBeginning() { throw new NotImplementedException(); }
	public void SetOnFinished(EventDelegate.Callback del) { throw new NotImplementedException(); }
	public void ClearOnFinished() { throw new NotImplementedException(); }
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}
	public enum UIEffect
	{
		None = 0,
		OpenUI = 1,
	}
}
