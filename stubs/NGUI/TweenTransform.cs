// Stand-in for NGUI: TweenTransform (only the members the game calls).
using UnityEngine;

/// <summary>Moves, rotates and scales the object from one transform's placement (or its own at the start) to another's.</summary>
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;
	public bool parentWhenFinished;

	Transform mTrans;
	Vector3 mPos;
	Quaternion mRot;
	Vector3 mScale;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		if (mTrans == null)
		{
			mTrans = transform;
			mPos = mTrans.position;
			mRot = mTrans.rotation;
			mScale = mTrans.localScale;
		}
		if (from != null)
		{
			mTrans.position = Vector3.Lerp(from.position, to.position, factor);
			mTrans.localScale = Vector3.Lerp(from.localScale, to.localScale, factor);
			mTrans.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
		}
		else
		{
			mTrans.position = Vector3.Lerp(mPos, to.position, factor);
			mTrans.localScale = Vector3.Lerp(mScale, to.localScale, factor);
			mTrans.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
		}
		if (parentWhenFinished && isFinished) mTrans.parent = to;
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform to)
	{
		return Begin(go, duration, null, to);
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform comp = UITweener.Begin<TweenTransform>(go, duration);
		comp.from = from;
		comp.to = to;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
