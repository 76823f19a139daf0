// Stand-in for NGUI: UITexture (only the members the game calls); its texture is UIWidget.mainTexture.

public class UITexture : UIBasicSprite
{
}
