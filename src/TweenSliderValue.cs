using UnityEngine;

/// <summary>
/// Tweens a slider's value from 'from' to 'to'. The slider is the one set, or else the one on this
/// object.
/// </summary>
public class TweenSliderValue : UITweener
{
	public float from;
	public float to = 1f;
	public UISlider slider;

	public float value
	{
		get
		{
			if (slider == null) slider = GetComponent<UISlider>();
			return slider.value;
		}
		set
		{
			if (slider == null) slider = GetComponent<UISlider>();
			slider.value = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	public void SetStartToCurrentValue() { from = value; }

	public void SetEndToCurrentValue() { to = value; }

	/// <summary>
	/// Once this run has finished, the tween goes on looping from a to b over c seconds.
	/// </summary>
	public void SetLoopOnFinished(float a, float b, float c)
	{
		EventDelegate.Add(onFinished, delegate()
		{
			from = a;
			to = b;
			duration = c;
			style = Style.Loop;
			ResetToBeginning();
			enabled = true;
		}, true);
	}
}
