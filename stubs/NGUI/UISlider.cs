// Stand-in for NGUI: UISlider (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISlider : UIProgressBar
{
}
