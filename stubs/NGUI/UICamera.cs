// Stand-in for NGUI: UICamera (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera { get { throw new NotImplementedException(); } }
}
