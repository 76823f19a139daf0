// Stand-in for NGUI: RealTime (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float deltaTime { get { throw new NotImplementedException(); } }
}
