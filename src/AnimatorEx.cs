/*
 * Repeats one Animator state a set number of times on layer 0, can hold the last frame for a gap
 * between runs, and notifies once at the end. PlayAnimation and PlayAnimation2 set the animator,
 * the remaining count, the gap and who to notify, then start the state from its beginning. Update
 * checks normalized time each frame. At each finish it freezes the animator, waits out gapTime and
 * lowers count. It then restarts the state, or at zero drops the animator and calls the stored
 * delegate or sends a Lua EVENT_ANI_PLAYEEND event with instId.
 */
using UnityEngine;

public class AnimatorEx : MonoBehaviour {

    public UIEventListener.VoidDelegate onAnimateEnd;

    Animator animator;
    int count;
    string stateName;
    float gapTime;
    AnimatorStateInfo info;
    /// <summary>
    /// Time.time when the current hold began; 0 means the hold has not started yet.
    /// </summary>
    float beginTime;

    // Use this for initialization
    void Start ()
    {
        animator = gameObject.GetComponentInChildren<Animator>();
        beginTime = 0;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(animator && count > 0)
        {
            if(animator.runtimeAnimatorController == null)
            {
                return;
            }

            // During a transition the current state info can still describe the outgoing state, so
            // a finish is not counted then.
            if (animator.IsInTransition(0))
            {
                return;
            }

            info = animator.GetCurrentAnimatorStateInfo(0);
            if(info.normalizedTime >= 1)
            {
                animator.speed = 0;
                if(beginTime == 0)
                {
                    beginTime = Time.time;
                }
                bool bCount = true;
                // With gapTime 0.5, a finish seen at Time.time 10 freezes the animator and only
                // counts from 10.5 on; a gap of zero or less counts on the same frame.
                if(gapTime > 0)
                {
                    if((Time.time - beginTime) < gapTime)
                    {
                        bCount = false;
                    }
                }

                if(bCount)
                {
                    --count;
                    if(count <= 0)
                    {
                        animator.speed = 0;
                        animator = null;
                        count = 0;
                        if (onAnimateEnd != null)
                        {
                            // The field is cleared before the call so that a new PlayAnimation
                            // started inside the callback keeps its own callback; the old one is
                            // released from Lua afterwards.
                            UIEventListener.VoidDelegate func = onAnimateEnd;
                            onAnimateEnd = null;
                            func(gameObject);
                            LuaHelper.RemoveLuaFuncion(func);
                        }

                        if (instId > 0)
                        {
                            int id = instId;
                            instId = -1;
                            LuaScriptMgr.SendEventToLua(new object[] { EventCode.EVENT_ANI_PLAYEEND, id });
                        }
                    }
                    else
                    {
                        animator.speed = 1;
                        // Update(0) applies the restart at once, so the next frame reads the new
                        // run and not the finished one. With num 3, count goes 3, 2, 1, 0, which
                        // gives three full runs.
                        animator.Play(info.fullPathHash, 0, 0.0f);
                        animator.Update(0.0f);
                        beginTime = 0;
                    }
                }               
            }
        }
    }

    /// <summary>
    /// Only ids above zero make Update send the Lua end event, and the id is reset to -1 before
    /// sending so it goes out once.
    /// </summary>
    private int instId = -1; 

    public void PlayAnimation(Animator ani, string sName, int num, UIEventListener.VoidDelegate fun, float time = 0) {

        animator = ani;
        LuaHelper.RemoveLuaFuncion(onAnimateEnd);
        onAnimateEnd = fun;
        stateName = sName;
        instId = -1;

        animator.speed = 0;
        count = 0;
        // An empty state name leaves the animator frozen with count 0, so Update never counts or
        // notifies.
        if(sName.Length > 0)
        {
            animator.speed = 1;
            count = num;
            animator.Play(sName, 0, 0.0f);
        } 

        animator.Update(0.0f);

        gapTime = time;
        beginTime = 0;
    }

    public void PlayAnimation2(Animator ani, string sName, int num, float time, int instId)
    {
        animator = ani;
        LuaHelper.RemoveLuaFuncion(onAnimateEnd);
        onAnimateEnd = null;
        stateName = sName;
        gapTime = time;
        this.instId = instId;
        count = 0;
        animator.speed = 0;
        if (sName.Length > 0)
        {
            count = num;
            animator.speed = 1;
            animator.Play(sName, 0, 0.0f);
        }    

        animator.Update(0.0f);
        beginTime = 0;
    }
}
