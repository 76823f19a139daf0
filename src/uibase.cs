/*
 * Adds open animations to LuaComponent. Awake collects the OpenUI tweens and enables them before
 * the base Awake runs. On the first open, LateUpdate adds 0.1 s to each tween's delay and restarts
 * it, once.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBase : LuaComponent
{
    [HideInInspector]
    public int frame;
    [HideInInspector]
    public bool openTween;
    private int openCount2 = 0;
    [HideInInspector]
    public List<UITweener> openTweens = new List<UITweener>();
    public override void Awake()
    {
        if (awakeDone)//之前已经调用了awake，现在框架重复使用此brower，就不做awake了
        {
            return;
        }
        openTweens.Clear();
        // Counts passes past the guard; since base.Awake sets awakeDone, the ==2 and >1 branches
        // apply only if awakeDone is cleared between opens.
        this.openCount2++;
        this.frame = 1;
        this.openTween = false;
        UITweener[] tweens = this.GetComponentsInChildren<UITweener>(true);
        for (int i = 0; i < tweens.Length; i++)
        {

            if (tweens[i].uiEffect == UITweener.UIEffect.OpenUI)
            {
                openTweens.Add(tweens[i]);
                if (openCount2 == 2)
                {
                    // Removes the 0.1 s that LateUpdate added on the first open, e.g. a delay of
                    // 0.3 becomes 0.4 and then 0.3 again.
                    tweens[i].delay -= 0.1f;
                }
                if (this.openCount2 > 1)
                {
                    tweens[i].ResetToBeginning();
                }
                tweens[i].enabled = true;
            }
        }

        base.Awake();
    }

    // Update is called once per frame
    void LateUpdate()
    {

        // frame starts at 1 from Awake, so this branch runs only if frame is set lower elsewhere.
        if (this.frame < 1)
        {
            this.frame++;

        }
        else if (!this.openTween)
        {
            if (this.openCount2 == 1)
            {
                this.openTween = true;
                for (int i = 0; i < this.openTweens.Count; i++)
                {
                    this.openTweens[i].enabled = true;
                    this.openTweens[i].delay += 0.1f;
                    this.openTweens[i].ResetToBeginning();
                }
            }
        }


    }
}
