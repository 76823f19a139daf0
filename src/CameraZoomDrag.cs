/*
 * Runs a touch camera that looks at a ground point, targetPos, from a set tilt, yaw and distance.
 * Update sorts each new finger into a UI finger or a camera finger and keeps its latest Touch. Two
 * camera fingers pinch to zoom and drag, and one camera finger drags, both by raycasting onto a
 * large DragPlane collider made in Start. Drags move targetPos, and once no camera finger is down
 * InertiaMove keeps it sliding. Each frame the camera then moves toward the pose derived from
 * angX, angY, distance and targetPos.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 相机缩放、拖动、旋转
/// </summary>
public class CameraZoomDrag : MonoBehaviour
{
    /// <summary>
    /// Chooses the curve InertiaMove uses to fade the slide once the full-speed roll is over.
    /// </summary>
    public enum InertiaMode
    {
        line,//线性
        slerp,//球形
        sin,//正玄加速
        opSin,//反正玄减速
    }
    public bool IsRotate = true;
    public bool IsLog;
    public int MinFingerMoveDis = 3;
    public int MaxAngX = 55;
    public int MinAngX = 45;
    public int MaxDistance = 100;
    public int MinDistance = 10;
    public float SpeedAngX = 5;
    public float SpeedAngY = 5;
    public float zoomSpeed = 5;//缩放速度
    public float moveSpeed = 0.1f;//移动速度
    public float dragMoveSpeed = 5;//拖动移动速度
    public float inertiaTime = 0.5f;//惯性时间
    public float maxRollTime = 0.5f;
    public float minRollTime = 0.1f;
    public float zoomTime = 0.5f;
    public float MaxInertiaSpeed = 5;
    public float RollSpeed = 5;
    public float MaxRollDir = 100f;
    public InertiaMode mode = InertiaMode.opSin;//惯性类型,从InertiaMode中获取
    /// <summary>
    /// The last per-frame ground offset of a drag, capped in length. InertiaMove keeps moving the
    /// target by it after the fingers lift.
    /// </summary>
    Vector3 inerDir = Vector3.zero;//惯性方向
    float distance = 50;//相机和target的距离
    float angX = 55;//倾斜角度
    public float angY = 30;//旋转角度
    Vector3 targetPos = new Vector3(75, 0, 65);

    /// <summary>
    /// Camera finger ids in the order they began; the first two drive pinch and drag. Fingers that
    /// began over UI are tracked only so their end can be removed.
    /// </summary>
    List<int> touchList = new List<int>();
    List<int> uiTouchList = new List<int>();
    Dictionary<int, Touch> touchDic = new Dictionary<int, Touch>();

    /// <summary>
    /// oldPosList holds the camera fingers' screen positions from the last processed frame, and
    /// empty means a gesture must first record a baseline. oldPos is the last ground hit, and
    /// Vector3.zero means no anchor yet.
    /// </summary>
    List<Vector2> oldPosList = new List<Vector2>();
    Vector3 oldPos = Vector3.zero;
    float rollTime;
    float rollT;
    float stopTime;
    float zoomDis;
    Vector2 areaRange = new Vector2(10, 30);
    Vector2 tilingRange = new Vector2(32, 80);
    Transform twinkle;
    Material mt;
    Vector3 size;

    GameObject dragPlane;
    float cameraRad;

    void Start() {
        // All drag rays are cast only against this box on DragLayer. It is twice the world's width
        // and height, so points near the world edge still get a hit.
        dragPlane = new GameObject("DragPlane");
        dragPlane.layer = LayerMask.NameToLayer("DragLayer");
        BoxCollider bc = dragPlane.AddComponent<BoxCollider>();
        bc.size = new Vector3(GameConfig.WORLD_WIDTH * 2, 1, GameConfig.WORLD_HEITH * 2);
        bc.center = new Vector3(100, 0, 100);
        float ratio = (float)Screen.width / Screen.height;
        cameraRad = GetComponent<Camera>().fieldOfView * Mathf.Deg2Rad * ratio;
    }

    /// <summary>
    /// The drag plane made in Start is not a child of the camera, so it is destroyed here.
    /// </summary>
    void OnDestroy() {
        Destroy(dragPlane);
    }

    void OnGUI() {
        GUI.color = Color.red;
        GUI.skin.label.fontSize = 30;
        GUI.Label(new Rect(50, 50, 300, 100), "俯视角度：" + angX);
        GUI.Label(new Rect(50, 150, 300, 100), "距离：" + distance);
    }

    Touch temp;
    int count;
    void Update() {
        if (Input.touchCount > 0) {
            for (int i = 0; i < Input.touchCount; i++) {
                temp = Input.GetTouch(i);
                // When a camera finger lifts or is canceled, the stored positions and inertia
                // timers reset, so the next touch starts a new gesture.
                if (temp.phase == TouchPhase.Ended || temp.phase == TouchPhase.Canceled) {
                    //游戏里的监控触摸区域
                    if (touchList.Contains(temp.fingerId)) {
                        if (IsLog) Debuger.Log("touchList.Remove(temp)" + temp.fingerId + " " + temp.GetHashCode());
                        touchList.Remove(temp.fingerId);
                        oldPosList.Clear();
                        stopTime = 0;
                        rollT = 0;
                        zoomDis = 0;
                    }
                    //UI的触摸区域
                    else if (uiTouchList.Contains(temp.fingerId)) {
                        if (IsLog) Debuger.Log("uiTouchList.Remove(temp)" + temp.fingerId + " " + temp.GetHashCode());
                        uiTouchList.Remove(temp.fingerId);
                    }
                    touchDic.Remove(temp.fingerId);
                } else if (temp.phase == TouchPhase.Began) {
                    Vector3 tempPos = new Vector3(temp.position.x, temp.position.y, 10);
                    Ray uiRay = UICamera.mainCamera.ScreenPointToRay(tempPos);
                    Ray mainRay = Camera.main.ScreenPointToRay(tempPos);
                    if (IsLog) {
                        Debug.DrawLine(uiRay.origin, uiRay.origin + uiRay.direction * 100, Color.red, 1f);
                        Debug.DrawLine(mainRay.origin, mainRay.origin + mainRay.direction * 100, Color.red, 1f);
                    }
                    // A finger counts as UI only if it hits the UI layer within 100 units at
                    // Began. That class holds until the finger lifts.
                    if (Physics.Raycast(uiRay, 100, 1 << LayerMask.NameToLayer("UI"))) {
                        if (IsLog) Debuger.Log("uiTouchList.Add(temp)" + temp.fingerId + " " + temp.GetHashCode());
                        uiTouchList.Add(temp.fingerId);
                    } else {
                        if (IsLog) Debuger.Log("touchList.Add(temp)" + temp.fingerId + " " + temp.GetHashCode());
                        touchList.Add(temp.fingerId);
                    }
                    touchDic.Add(temp.fingerId, temp);
                } else if (temp.phase == TouchPhase.Moved) {
                    touchDic[temp.fingerId] = temp;
                }
            }

            // With two or more camera fingers, the first frame only records a baseline (the else
            // branch), and later frames compare against it.
            if (touchList.Count > 1) {
                if (oldPosList.Count > 1) {
                    float oldDis = Vector2.Distance(oldPosList[0], oldPosList[1]);
                    Vector2 tempPos = (oldPosList[0] + oldPosList[1]) / 2;
                    // Overwrites the baseline with the first two camera fingers' current
                    // positions, after oldDis has been taken.
                    for (int i = 0; i < 2; i++) {
                        temp = touchDic[touchList[i]];
                        oldPosList[i] = temp.position;
                    }
                    float dis = Vector2.Distance(oldPosList[0], oldPosList[1]);
                    // Zoom starts only after the finger spread changes by more than
                    // MinFingerMoveDis pixels (3 means 200 to 202 is ignored). Once zoomDis is
                    // non-zero, any change zooms until a camera finger lifts.
                    if (zoomDis != 0 || Mathf.Abs(dis - oldDis) > MinFingerMoveDis) {
                        // Spreading the fingers gives a positive delta, and Zoom turns that into a
                        // shorter distance.
                        float deltaDis = dis - oldDis;
                        if (deltaDis != 0) {
                            Zoom(deltaDis);
                            zoomDis = deltaDis;
                            stopTime = 0;
                        }
                    }
                    // The drag uses the midpoint of the two fingers, so a pinch can also pan.
                    tempPos = (oldPosList[0] + oldPosList[1]) / 2;
                    Ray ray = Camera.main.ScreenPointToRay(new Vector3(tempPos.x, tempPos.y, 10));
                    Debug.DrawLine(ray.origin, ray.origin + ray.direction * 100, Color.red);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 100f, 1 << LayerMask.NameToLayer("DragLayer"))) {
                        // The first hit after a baseline only sets the anchor. The return leaves
                        // Update, so the camera pose is not updated this frame.
                        if (oldPos == Vector3.zero) {
                            oldPos = hit.point;
                            return;
                        }
                        // This is the ground-space offset between the point now under the fingers
                        // and the anchor, which then moves to that point.
                        inerDir = hit.point - oldPos;
                        oldPos = hit.point;
                        if (IsLog) Debuger.Log("inerDir:" + inerDir);
                        DragMove(inerDir);
                        // Faster drags roll longer. With the defaults, a magnitude of 50 gives
                        // rollTime 0.3 s; Lerp clamps, so 100 or more gives 0.5 s.
                        rollTime = Mathf.Lerp(minRollTime, maxRollTime, inerDir.magnitude / MaxRollDir);
                        // The inertia is capped by scaling with speed. With defaults, a magnitude
                        // of 50 becomes a length of 2.5 in the same direction, and 100 or more
                        // becomes 5.
                        if (inerDir.magnitude > MaxInertiaSpeed) {
                            inerDir = Vector3.Lerp(Vector3.zero, inerDir.normalized * MaxInertiaSpeed, inerDir.magnitude / MaxRollDir);
                        }
                    }
                } else {
                    // touchList.Count > 1 ensures both indices exist. Clearing oldPos makes the
                    // next hit set a new anchor.
                    oldPosList.Clear();
                    for (int i = 0; i < 2; i++) {
                        temp = touchDic[touchList[i]];
                        oldPosList.Add(temp.position);
                    }
                    oldPos = Vector3.zero;
                }
            } else if (touchList.Count > 0) {
                // With one camera finger, oldPosList only marks that the baseline frame has
                // passed. The drag itself works from ground hits.
                if (oldPosList.Count > 0) {
                    Vector2 tempPos = touchDic[touchList[0]].position;
                    Ray ray = Camera.main.ScreenPointToRay(new Vector3(tempPos.x, tempPos.y, 10));
                    Debug.DrawLine(ray.origin, ray.origin + ray.direction * 100, Color.red);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 100f, 1 << LayerMask.NameToLayer("DragLayer"))) {
                        if (oldPos == Vector3.zero) {
                            oldPos = hit.point;
                            return;
                        }
                        inerDir = hit.point - oldPos;
                        oldPos = hit.point;
                        if (IsLog) Debuger.Log("inerDir:" + inerDir);
                        DragMove(inerDir);
                        rollTime = Mathf.Lerp(minRollTime, maxRollTime, inerDir.magnitude / MaxRollDir);
                        if (inerDir.magnitude > MaxInertiaSpeed) {
                            inerDir = Vector3.Lerp(Vector3.zero, inerDir.normalized * MaxInertiaSpeed, inerDir.magnitude / MaxRollDir);
                        }
                        oldPosList[0] = tempPos;
                    }
                } else {
                    oldPos = Vector3.zero;
                    oldPosList.Add(touchDic[touchList[0]].position);
                }
            }
        }
        // Inertia runs on any frame with no camera finger down, including frames with only UI
        // touches.
        if (touchList.Count == 0) InertiaMove();
        Quaternion rotation = Quaternion.Euler(angX, angY, 0);
        // Quaternion.Slerp clamps t to 1, so with the default dragMoveSpeed of 5 the rotation is
        // set outright.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, dragMoveSpeed);

        //相机位置
        Vector3 target = targetPos;//目标点
        // The camera sits distance units behind targetPos along its own forward axis, so it always
        // faces that point.
        Vector3 pos = target - transform.rotation * Vector3.forward * distance;
        // With moveSpeed 0.1 the position only closes part of the gap each frame, so drags and
        // zooms trail slightly.
        transform.position = Vector3.Slerp(transform.position, pos, moveSpeed);
    }

    /// <summary>
    /// Has two phases. Until rollT passes rollTime, the target moves by inerDir × RollSpeed per
    /// second. After that, stopTime / inertiaTime drives the chosen easing curve.
    /// </summary>
    void InertiaMove() {
        if (inerDir != Vector3.zero) {
            if (rollT > rollTime) {
                stopTime += Time.deltaTime;
                Vector3 tempDir = Vector3.zero;
                float tempTime = stopTime / inertiaTime;
                switch (mode) {
                    case InertiaMode.line:
                        // At stopTime 0.25 with inertiaTime 0.5, the line mode moves at half of
                        // inerDir.
                        tempDir = Vector3.Lerp(inerDir, Vector3.zero, tempTime);
                        break;
                    case InertiaMode.slerp:
                        // Unlike the other modes, this one shrinks inerDir itself, so the slowdown
                        // builds up from frame to frame.
                        inerDir = Vector3.Slerp(inerDir, Vector3.zero, tempTime * tempTime);
                        tempDir = inerDir;
                        break;
                    case InertiaMode.sin:
                        tempTime = (1 - tempTime) * 90;
                        tempTime = Mathf.Sin(tempTime * Mathf.Deg2Rad);
                        tempDir = inerDir * tempTime;
                        break;
                    case InertiaMode.opSin:
                        // At half of inertiaTime this gives sin 45° ≈ 0.71, so the speed is about
                        // 0.29 of inerDir. The sin mode at the same point keeps 0.71.
                        tempTime = (tempTime) * 90;
                        tempTime = Mathf.Sin(tempTime * Mathf.Deg2Rad);
                        tempDir = inerDir * (1 - tempTime);
                        break;
                }
                DragMove(tempDir * Time.deltaTime);
                // Zeroing inerDir ends inertia. rollT and stopTime are reset only when a camera
                // finger lifts.
                if (stopTime > inertiaTime) {
                    inerDir = Vector3.zero;
                }
            } else {
                rollT += Time.deltaTime;
                DragMove(inerDir * RollSpeed * Time.deltaTime);
            }
        }
    }

    #region 手势操作

    /// <summary>
    /// A 20-pixel spread at zoomSpeed 5 over a 0.02 s frame cuts distance by 2, clamped to between
    /// MinDistance and MaxDistance.
    /// </summary>
    void Zoom(float dis) {
        distance -= dis * zoomSpeed * Time.deltaTime;
        distance = distance > MaxDistance ? MaxDistance : distance;
        distance = distance < MinDistance ? MinDistance : distance;
    }

    /// <summary>
    /// The larger axis of dir wins. Vertical motion tilts angX within MinAngX to MaxAngX, and
    /// horizontal motion turns angY, where % keeps the sign, so -370 becomes -10.
    /// </summary>
    void DragRotate(Vector2 dir) {
        if (Mathf.Abs(dir.x) < Mathf.Abs(dir.y)) {
            angX -= dir.y * SpeedAngX * Time.deltaTime;
            angX = angX > MaxAngX ? MaxAngX : angX;
            angX = angX < MinAngX ? MinAngX : angX;
        } else {
            angY += dir.x * SpeedAngY * Time.deltaTime;
            angY = angY % 360;
        }
    }

    /// <summary>
    /// The target moves against the finger's ground offset, scaled by dragMoveSpeed, so the scene
    /// follows the finger. The target stays within the world bounds at ground height.
    /// </summary>
    void DragMove(Vector3 dir) {
        targetPos -= dir * dragMoveSpeed;
        targetPos.x = Mathf.Clamp(targetPos.x, 0, GameConfig.WORLD_WIDTH);
        targetPos.z = Mathf.Clamp(targetPos.z, 0, GameConfig.WORLD_HEITH);
        targetPos.y = 0;
    }
    #endregion
}
