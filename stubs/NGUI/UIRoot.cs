// Stand-in for NGUI: UIRoot (only the members the game calls).
using System;
using UnityEngine;

/// <summary>Root of a UI, manualHeight units tall whatever the screen's height (NGUI's fixed-size scaling).</summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight { get { return manualHeight; } }

	/// <summary>UI units per screen pixel under go's root; 1 without a root.</summary>
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = (go != null) ? go.GetComponentInParent<UIRoot>() : null;
		return (root != null) ? (float)root.activeHeight / Math.Max(2, Screen.height) : 1f;
	}
}
