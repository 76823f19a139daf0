// Stand-in for NGUI: UISprite (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas { get { throw new NotImplementedException(); } }
}
