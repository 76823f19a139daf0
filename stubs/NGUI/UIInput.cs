// Stand-in for NGUI: UIInput (only the members the game calls).
using UnityEngine;

/// <summary>Text typed into a field, shown on its label; at most one input is selected at a time.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput selection;

	public UILabel label;
	[HideInInspector] public string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}
}
