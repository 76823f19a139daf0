/*
 * Drives the tweens of test UI panels from on-screen buttons. Awake records the delays of OpenUI
 * tweens and disables None tweens. The top button replays every panel's open tweens, and each
 * numbered button restarts the tweens whose effect value matches it. Both paths first call
 * UIEffectReset, which rewinds and disables the other effect tweens.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITest : MonoBehaviour
{
    public UIBase[] testUIs;

    /// <summary>
    /// Holds the original OpenUI delays from every panel, in testUIs order; openUI reads them with
    /// a running offset.
    /// </summary>
    List<float> openDelays = new List<float>();

    // Use this for initialization
    void Awake()
    {
        foreach (var ui in testUIs)
        {
            if (ui != null)
            {
                // Passing true also finds tweens on inactive children.
                var tweens = ui.GetComponentsInChildren<UITweener>(true);
                for (var i = 0; i < tweens.Length; ++i)
                {
                    switch (tweens[i].uiEffect)
                    {
                        case UITweener.UIEffect.OpenUI:
                            openDelays.Add(tweens[i].delay);
                            break;
                        case UITweener.UIEffect.None:
                            tweens[i].enabled = false;
                            break;
                    }
                }
            }
        }
    }

    void OnGUI()
    {
        int top = 0;
        // Rows are 45 apart: each button is 35 high with a 10 pixel gap.
        int rowPitch = 45;
        if (GUI.Button(new Rect(0, top, 150, rowPitch - 10), "模拟打开界面"))
        {
            openUI();
        }

        int start = 2;
        // Button i sends effect value start + i, so the ten buttons cover values 2 to 11; button 0
        // sits at y 45, just under the open button.
        for (int i = 0; i < 10; i++)
        {
            if (GUI.Button(new Rect(0, (i + 1) * rowPitch, 100, rowPitch - 10), "模拟界面" + i))
            {
                UIEffect(start + i);
            }
        }
    }

    private void openUI()
    {
        int offset = 0;
        foreach (var ui in testUIs)
        {
            if (ui != null)
            {
                // Rewinds and disables every tween whose effect is neither OpenUI nor None, on all
                // panels.
                UIEffectReset(-1);
                var count = ui.openTweens.Count;
                for (var i = 0; i < count; ++i)
                {
                    // The delay is rebuilt from the recorded original, so a delay of 0.2 becomes
                    // 0.3 on every click rather than growing by 0.1 each time.
                    ui.openTweens[i].enabled = true;
                    // Each panel's delays follow those of the panels before it, so this assumes
                    // openTweens matches the order Awake collected the delays in.
                    ui.openTweens[i].delay = openDelays[offset + i] + 0.1f;
                    ui.openTweens[i].ResetToBeginning();
                }
                offset += count;
            }
        }
    }

    /// <summary>
    /// A negative tweenType acts on every tween whose effect is neither OpenUI nor None; any other
    /// value limits this to tweens whose effect casts to that integer.
    /// </summary>
    private void UIEffectReset(int tweenType)
    {
        foreach (var ui in testUIs)
        {
            if (ui != null)
            {
                var Tweens = ui.GetComponentsInChildren<UITweener>(true);
                for (int i = 0; i < Tweens.Length; i++)
                {
                    if (Tweens[i].uiEffect != UITweener.UIEffect.OpenUI && Tweens[i].uiEffect != UITweener.UIEffect.None)
                    {
                        if (tweenType < 0)
                        {
                            Tweens[i].ResetToBeginning();
                            Tweens[i].enabled = false;
                        }
                        else if ((int)Tweens[i].uiEffect == tweenType)
                        {
                            Tweens[i].ResetToBeginning();
                            Tweens[i].enabled = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The matching tweens are rewound and disabled first and then re-enabled, so a second press
    /// restarts the effect from its beginning; other effects keep their state.
    /// </summary>
    private void UIEffect(int tweenType)
    {
        UIEffectReset(tweenType);

        foreach (var ui in testUIs)
        {
            if (ui != null)
            {
                var Tweens = ui.GetComponentsInChildren<UITweener>(true);
                for (int i = 0; i < Tweens.Length; i++)
                {
                    int _type = (int)Tweens[i].uiEffect;
                    if (Tweens[i].uiEffect != UITweener.UIEffect.OpenUI && Tweens[i].uiEffect != UITweener.UIEffect.None)
                    {
                        if (_type == tweenType)
                        {
                            Tweens[i].enabled = true;
                        }
                    }
                }
            }
        }
    }
}
