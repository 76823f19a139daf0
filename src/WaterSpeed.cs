/*
 * Feeds a looping time value into the water material's "offset2" shader property each frame. It
 * can also keep the surface under the main camera horizontally, following the camera's x and z
 * while keeping its own height.
 */
using UnityEngine;
/// <summary>
/// 控制水面动画
/// </summary>
public class WaterSpeed : MonoBehaviour {
	MeshRenderer meshRender;
	[Range(0, 1)]
	public float speed;
	//动画开始时间
	float startTime;

	//控制保持在camera下方
	public bool keepUnderCamera = true;
	
	void Awake()
	{
		mTrans = transform;
	}

	// Use this for initialization
	void Start () {
		meshRender = GetComponent<MeshRenderer>();
		startTime = Time.realtimeSinceStartup;
	}
	
	float offset = 0.1f;
	// Update is called once per frame
	void Update () {
		startTime += Time.deltaTime;
		// The value wraps to 0 once above 10, so offset2 cycles from 0 to about 1.
		if (startTime > 10)
		{
			startTime = 0;
		}
		meshRender.material.SetFloat("offset2", startTime * offset);
	}

	Transform mTrans;
	void LateUpdate()
	{
		if (keepUnderCamera)
		{
			Transform camTrans = Camera.main.transform;
			Vector3 camPos = camTrans.position;
			camPos.y = mTrans.position.y;
			if (mTrans.position != camPos)
			{
				mTrans.position = camPos;
			}
		}
	}
}
