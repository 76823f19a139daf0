using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class TweenSliderValue : UITweener
{
	public float from;
	public float to;
	public UISlider slider;
	public float value { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public void SetStartToCurrentValue() { throw new NotImplementedException(); }
	public void SetEndToCurrentValue() { throw new NotImplementedException(); }
	public void SetLoopOnFinished(float a, float b, float c) { throw new NotImplementedException(); }
}
