// Stand-in for NGUI: UILabel (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	public string text { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public int fontSize { get { throw new NotImplementedException(); } }
	public FontStyle fontStyle { get { throw new NotImplementedException(); } }
	public UIFont bitmapFont { get { throw new NotImplementedException(); } }
	public NGUIText.Alignment alignment { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public int maxLineCount { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public Vector2 printedSize { get { throw new NotImplementedException(); } }
	public Func<string, string> processSymbolText;
	public void SetSymbolOffset(Action callback) { throw new NotImplementedException(); }
}
