// Stand-in for NGUI: UIWidget (only the members the game calls).
using System;
using UnityEngine;

/// <summary>
/// A rectangle of width x height around its transform's position, placed by its pivot. Nothing is
/// drawn; positions are worked out in world space without scale or rotation.
/// </summary>
public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[HideInInspector] public Color mColor = Color.white;
	[HideInInspector] public Pivot mPivot = Pivot.Center;
	[HideInInspector] public int mWidth = 100;
	[HideInInspector] public int mHeight = 100;
	[HideInInspector] public int mDepth;
	[HideInInspector] public Texture mTexture;

	public UIGeometry geometry = new UIGeometry();

	/// <summary>Set when something the geometry depends on changes.</summary>
	protected bool mChanged = true;

	public Color color { get { return mColor; } set { mColor = value; mChanged = true; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; mChanged = true; } }
	public int width { get { return mWidth; } set { mWidth = value; mChanged = true; } }
	public int height { get { return mHeight; } set { mHeight = value; mChanged = true; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; mChanged = true; } }
	public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; mChanged = true; } }

	/// <summary>Where the pivot sits in the rect: x 0 left to 1 right, y 0 bottom to 1 top.</summary>
	public Vector2 pivotOffset { get { return new Vector2((int)mPivot % 3 * 0.5f, 1f - (int)mPivot / 3 * 0.5f); } }

	/// <summary>Left, bottom, right and top sides of the rect in world space.</summary>
	internal float[] GetSides()
	{
		Vector3 p = transform.position;
		Vector2 po = pivotOffset;
		float l = p.x - po.x * mWidth;
		float b = p.y - po.y * mHeight;
		return new float[] { l, b, l + mWidth, b + mHeight };
	}

	/// <summary>
	/// Takes the target's sides (a widget's rect, a root's screen area, or else its position) plus
	/// the offsets as its own sides.
	/// </summary>
	protected override void UpdateAnchors()
	{
		if (anchorTarget == null) return;
		UIWidget w = anchorTarget.GetComponent<UIWidget>();
		UIRoot root = anchorTarget.GetComponent<UIRoot>();
		Vector3 tp = anchorTarget.position;
		float[] s;
		if (w != null) s = w.GetSides();
		else if (root != null)
		{
			float h = root.activeHeight, hw = h * Screen.width / Math.Max(1, Screen.height);
			s = new float[] { tp.x - hw / 2, tp.y - h / 2, tp.x + hw / 2, tp.y + h / 2 };
		}
		else s = new float[] { tp.x, tp.y, tp.x, tp.y };

		float l = s[0] + anchorLeft, b = s[1] + anchorBottom, r = s[2] + anchorRight, t = s[3] + anchorTop;
		int nw = (int)Math.Round(r - l), nh = (int)Math.Round(t - b);
		if (nw != mWidth || nh != mHeight)
		{
			mWidth = nw;
			mHeight = nh;
			mChanged = true;
		}
		Vector2 po = pivotOffset;
		transform.position = new Vector3(l + po.x * nw, b + po.y * nh, transform.position.z);
	}
}
