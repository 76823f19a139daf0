// Stand-in for NGUI: UISpriteData (only the members the game calls).

public class UISpriteData
{
	public string name;
}
