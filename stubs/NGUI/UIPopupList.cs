// Stand-in for NGUI: UIPopupList (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items;
	public List<EventDelegate> onChange;
	public string value { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
}
