// Stand-in for NGUI: UIAtlas (only the members the game calls).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[HideInInspector] public Material material;
	[HideInInspector] public List<UISpriteData> mSprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList { get { return mSprites; } }
	public Material spriteMaterial { get { return material; } set { material = value; } }
}
