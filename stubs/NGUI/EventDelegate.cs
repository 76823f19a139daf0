// Stand-in for NGUI: EventDelegate (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { throw new NotImplementedException(); }
	public delegate void Callback();
}
