// Stand-in for NGUI: UIScrollView (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public OnDragNotification onDragStarted;
	public OnDragNotification onStoppedMoving;
	public OnDragNotification onPressed;
	public OnDragNotification onReleased;
	public delegate void OnDragNotification();
}
