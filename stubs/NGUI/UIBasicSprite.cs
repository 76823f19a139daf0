// Stand-in for NGUI: UIBasicSprite (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
}
