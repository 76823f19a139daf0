/*
 * Fades the alpha of this renderer's own material toward a target. AlphaUp or AlphaDown set the
 * target, the rate and the direction, and Update steps the color each frame until the target is
 * reached.
 */
using UnityEngine;

/// <summary>
/// 脚本方式 改变 材质透明度
/// </summary>
public class AlphaComp : MonoBehaviour
{
    Material mt;
    Color color;
    float endA;
    float speed;
    int tp;

    void Start()
    {
        mt = GetComponent<Renderer>().material;
        color = mt.color;
    }

    public void AlphaUp(float alpha)
    {
        endA = alpha;
        speed = 1.5f;
        tp = 1;
    }

    public void AlphaDown(float alpha)
    {
        endA = alpha;
        speed = -2.5f;
        tp = 2;
    }

    void Update()
    {
        if (tp != 0)
        {
            color.a += speed * Time.deltaTime;
            // Overshoot snaps to the target. Rising at 1.5 per second from 0.9 toward 1, a 0.1 s
            // frame gives 1.05, which is stored as 1, and tp 0 ends the fade.
            if ((tp == 1 && color.a >= endA) || (tp == 2 && color.a <= endA))
            {
                color.a = endA;
                tp = 0;
            }

            mt.color = color;
        }

    }

    void OnDestroy()
    {
        if (mt != null)
        {
            Destroy(mt);
        }
    }
}
