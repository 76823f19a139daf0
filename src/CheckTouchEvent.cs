using UnityEngine;

/// <summary>
/// Has no behaviour; Update is empty.
/// </summary>
public class CheckTouchEvent : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
      
    }
}
