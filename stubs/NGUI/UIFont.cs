// Stand-in for NGUI: UIFont (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public Font dynamicFont { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public UIAtlas atlas { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
}
