// Stand-in for NGUI: UIInput (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string value { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public bool isSelected { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
}
