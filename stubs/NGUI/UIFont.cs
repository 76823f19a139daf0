// Stand-in for NGUI: UIFont (only the members the game calls).
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[HideInInspector] public Font mDynamicFont;
	[HideInInspector] public UIAtlas mAtlas;

	public Font dynamicFont { get { return mDynamicFont; } set { mDynamicFont = value; } }
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
}
