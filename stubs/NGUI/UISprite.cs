// Stand-in for NGUI: UISprite (only the members the game calls).
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[HideInInspector] public UIAtlas mAtlas;
	[HideInInspector] public string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; mChanged = true; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; mChanged = true; } }
}
