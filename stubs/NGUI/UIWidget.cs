// Stand-in for NGUI: UIWidget (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public int width { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public int height { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public int depth { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public Pivot pivot { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public Vector2 pivotOffset { get { throw new NotImplementedException(); } }
	public Texture mainTexture { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public UIGeometry geometry;
	public enum Pivot
	{
		BottomLeft = 6,
	}
}
