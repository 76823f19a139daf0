// Stand-in for NGUI: UIRect (only the members the game calls).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// Anchor target set by SetAnchor and the offsets of the left, bottom, right and top sides from
	/// the target's sides. The rect follows its target every frame.
	/// </summary>
	[HideInInspector] public Transform anchorTarget;
	[HideInInspector] public int anchorLeft, anchorBottom, anchorRight, anchorTop;

	public abstract float alpha { get; set; }

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		anchorTarget = (go != null) ? go.transform : null;
		anchorLeft = left;
		anchorBottom = bottom;
		anchorRight = right;
		anchorTop = top;
		UpdateAnchors();
	}

	protected virtual void Update()
	{
		if (anchorTarget != null) UpdateAnchors();
	}

	protected abstract void UpdateAnchors();
}
