// Stand-in for NGUI: RealTime (only the members the game calls).
using UnityEngine;

/// <summary>
/// Time unaffected by Time.timeScale. A hidden object keeps the delta current every frame; it is
/// made again on first use after it has been destroyed.
/// </summary>
public class RealTime : MonoBehaviour
{
	static RealTime mInst;
	static int mFrame;
	static float mRealTime;
	static float mRealDelta;

	public static float time { get { Refresh(); return mRealTime; } }
	public static float deltaTime { get { Refresh(); return mRealDelta; } }

	static void Refresh()
	{
		float rt = Time.realtimeSinceStartup;
		if (mInst == null)
		{
			GameObject go = new GameObject("_RealTime");
			DontDestroyOnLoad(go);
			mInst = go.AddComponent<RealTime>();
			mRealDelta = 0f;
		}
		else if (mFrame != Time.frameCount) mRealDelta = Mathf.Clamp01(rt - mRealTime);
		else return;
		mFrame = Time.frameCount;
		mRealTime = rt;
	}

	void Update()
	{
		Refresh();
	}
}
