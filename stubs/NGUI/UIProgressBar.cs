// Stand-in for NGUI: UIProgressBar (only the members the game calls).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A value from 0 to 1; onChange runs (with current set to the bar) when an active bar's value changes.</summary>
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[HideInInspector] public float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float before = mValue;
			mValue = Mathf.Clamp01(value);
			if (before != mValue && current == null && gameObject.activeInHierarchy)
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}
}
