/*
 * Makes the attached mesh pulse: each frame, every vertex moves along its line from the local
 * origin, where Start places an empty child, at a jittered speed that shrinks toward min times
 * itself at raius. The speed's sign flips every gap seconds.
 */
using UnityEngine;

public class WaterTest : MonoBehaviour
{
    public float raius = 10;
    public float gap = 3;
    public float speed = 0.5f;
    public float rand = 0.5f;
    public float min = 0.2f;

    Mesh mesh;
    Vector3[] vs;
    Transform cent;
    float t;

    public bool isVertical = false;
    float offset = 0;

    // Use this for initialization
    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        vs = mesh.vertices;
        for (int i = 0; i < vs.Length; i++)
        {
            Debuger.Log(vs[i]);
        }
        GameObject go = new GameObject("Center");
        cent = go.transform;
        cent.parent = transform;
        cent.localScale = Vector3.zero;
        cent.localRotation = Quaternion.identity;
        cent.localPosition = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        if (t > gap)
        {
            speed *= -1;
            t = 0;
        }
        vs = mesh.vertices;
        for (int i = 0; i < vs.Length; i++)
        {
            Vector3 dir = vs[i] - cent.localPosition;
            float randSpeed = speed * (1f + Random.Range(rand * -1, rand));
            // Lerp clamps the ratio at 1. With speed 0.5 and no jitter, a vertex at distance 5
            // with raius 10 moves at 0.3 times its distance per second.
            float vertSpeed = Mathf.Lerp(randSpeed, randSpeed * min, dir.magnitude / raius);
            vs[i] += dir * vertSpeed * Time.deltaTime;
        }
        mesh.vertices = vs;
    }
}
