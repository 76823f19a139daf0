// Stand-in for NGUI: UIButton (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color hover;
	public Color pressed;
	public Color defaultColor { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
}
