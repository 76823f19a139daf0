// Stand-in for NGUI: UISlider (only the members the game calls).

public class UISlider : UIProgressBar
{
}
