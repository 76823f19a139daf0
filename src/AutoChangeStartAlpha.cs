/*
 * At Start, sets this UI element's alpha from a, given as 0 to 255 (128 gives about 0.5). A
 * UILabel gets it on its color; any other UIRect gets it on its alpha.
 */
using UnityEngine;

/// <summary>
/// UI控件的初始化的时候修改透明度
/// </summary>
public class AutoChangeStartAlpha : MonoBehaviour {
	public int a;
	void Start () {
		UIRect rect = gameObject.GetComponent<UIRect>();
		if (rect is UILabel)
		{
			UILabel label = (UILabel)rect;
			Color tempColor = label.color;
			tempColor.a = a/255.0f;
			label.color = tempColor;
		}
		else
		{
			rect.alpha = a/255.0f;
		}
	}
}
