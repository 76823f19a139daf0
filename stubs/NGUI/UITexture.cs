// Stand-in for NGUI: UITexture (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITexture : UIBasicSprite
{
}
