/*
 * Freezes the child Animator, then after a random delay of up to half a second plays it at quarter
 * speed.
 */
using UnityEngine;

public class ZongLvShuAnim : MonoBehaviour
{
    Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = gameObject.GetComponentInChildren<Animator>();
        animator.speed = 0f;
        Invoke("StartPlay", Random.Range(0f, 0.5f));
    }

    void StartPlay()
    {
        animator.speed = 0.25f;
    }
}
