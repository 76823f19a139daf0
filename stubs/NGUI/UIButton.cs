// Stand-in for NGUI: UIButton (only the members the game calls).
using UnityEngine;

/// <summary>Colours the target widget (its own by default) by state: hover, pressed, or its default colour.</summary>
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

	[HideInInspector] public Color mDefaultColor;
	bool mInitDone;

	UIWidget target
	{
		get
		{
			if (tweenTarget == null) tweenTarget = gameObject;
			return tweenTarget.GetComponent<UIWidget>();
		}
	}

	/// <summary>Taken from the target widget's colour on first use.</summary>
	public Color defaultColor
	{
		get
		{
			Init();
			return mDefaultColor;
		}
		set
		{
			Init();
			mDefaultColor = value;
		}
	}

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget w = target;
		mDefaultColor = (w != null) ? w.color : Color.white;
	}

	void SetColor(Color c)
	{
		UIWidget w = target;
		if (w != null) w.color = c;
	}

	void OnHover(bool isOver) { SetColor(isOver ? hover : defaultColor); }
	void OnPress(bool isPressed) { SetColor(isPressed ? pressed : defaultColor); }
}
