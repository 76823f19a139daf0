// Stand-in for NGUI: UIScrollView (only the members the game calls).
using UnityEngine;

/// <summary>
/// Takes the OnPress/OnDrag events of its object: a press and a release notify, the first drag of a
/// press notifies drag start and moves the view; after the release the view coasts on its
/// momentum, halving each frame, and notifies once it has stopped.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
	public OnDragNotification onStoppedMoving;
	public OnDragNotification onPressed;
	public OnDragNotification onReleased;

	bool mPressed;
	bool mMoving;
	Vector3 mMomentum;

	void OnPress(bool isPressed)
	{
		mPressed = isPressed;
		if (isPressed)
		{
			mMomentum = Vector3.zero;
			if (onPressed != null) onPressed();
		}
		else if (onReleased != null) onReleased();
	}

	void OnDrag(Vector2 delta)
	{
		if (!mMoving)
		{
			mMoving = true;
			if (onDragStarted != null) onDragStarted();
		}
		mMomentum = delta;
		transform.localPosition = transform.localPosition + mMomentum;
	}

	void LateUpdate()
	{
		if (mPressed || !mMoving) return;
		mMomentum = mMomentum * 0.5f;
		transform.localPosition = transform.localPosition + mMomentum;
		if (mMomentum.magnitude < 0.01f)
		{
			mMoving = false;
			if (onStoppedMoving != null) onStoppedMoving();
		}
	}
}
