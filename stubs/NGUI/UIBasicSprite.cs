// Stand-in for NGUI: UIBasicSprite (only the members the game calls).

public abstract class UIBasicSprite : UIWidget
{
}
