// Stand-in for NGUI: UIAtlas (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList { get { throw new NotImplementedException(); } }
	public Material spriteMaterial { get { throw new NotImplementedException(); } }
}
