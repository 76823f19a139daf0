using UnityEngine;

/// <summary>
/// Drags the camera over the DragLayer ground plane with the mouse; the camera position is always
/// startPos minus the current drag offset.
/// </summary>
public class CameraTest : MonoBehaviour {
    Ray ray;
    RaycastHit hit;
    public Transform cube;
    Vector3 startPos;
    public float distance = 50;
    public int angX = 45;
    public int angY = 135;
    Vector3 lookPos = new Vector3(75, 0, 65);

    void Start() {   
        startPos = transform.position;
    }

    Vector3 oldPos = Vector3.zero;
    Vector3 dragDir = Vector3.zero;
    /// <summary>
    /// The ground point hit on press, less the offset of earlier drags, is the anchor. While the
    /// button is held, the offset from it is resampled only on even frames.
    /// </summary>
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100f, 1 << LayerMask.NameToLayer("DragLayer"))) {
                oldPos = hit.point - dragDir;
            }
        } else if (Input.GetMouseButtonUp(0)) {
            oldPos = Vector3.zero;
        } else if (Input.GetMouseButton(0) && Time.frameCount % 2 == 0) {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100f, 1 << LayerMask.NameToLayer("DragLayer"))) {
                DragMove(hit.point - oldPos);
            }
        }
    }

    void LateUpdate() {
        // The offset is measured from the fixed press anchor, so it replaces the previous one
        // instead of accumulating.
        transform.position = startPos - dragDir;
    }

    void DragMove(Vector3 dir) {
        dragDir = dir;
    }

    Vector3 LookPos { get { return lookPos - dragDir; } }
}
