// Stand-in for NGUI: UIPopupList (only the members the game calls).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A list of items and the chosen one; choosing another item runs onChange with current set to the list.</summary>
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[HideInInspector] public string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (value == null || current == this) return;
			UIPopupList before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}
}
