/*
 * Feeds this renderer's material a _SpeedY value that follows half a sine wave over each Gap
 * seconds and flips sign every period. It also passes the real time since startup as _tTime.
 */
using UnityEngine;
public class BigIsland : MonoBehaviour
{
    Material mt;
    float speed = 0;
    float t = 0;
    public int Gap = 3;
    public float MaxSpeed = -0.1f;
    int sign = 1;
    void Start()
    {
        mt = GetComponent<Renderer>().material;
    }

    void Update()
    {
        t += Time.deltaTime;
        if (t > Gap)
        {
            t = 0;
            MaxSpeed *= -1;
        }
        // With Gap 3 and t = 0.75, wave is 1.5 - 0.75 = 0.75, which maps to 45 degrees, so speed
        // is about 0.71 × MaxSpeed. It peaks at t = 1.5 and is back to zero at t = 3.
        float halfGap = Gap / 2f;
        float wave = Mathf.Abs(t - halfGap);
        wave = halfGap - wave;
        wave = wave / halfGap * 90;
        wave = Mathf.Sin(wave * Mathf.Deg2Rad);
        speed = wave * MaxSpeed;
        mt.SetFloat("_SpeedY", speed);
        mt.SetFloat("_tTime", Time.realtimeSinceStartup);
    }

    void OnDestroy()
    {
        if (mt != null)
        {
            Destroy(mt);
        }
    }
}
