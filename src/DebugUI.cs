/*
 * Provides a hidden touch gesture and a debug overlay. While GameConfig.DebugMode is on, Update
 * measures frames per second. Update also turns single-finger taps into a corner sequence: three
 * taps each on top-left, top-right, bottom-right and bottom-left, in that order, flip
 * GameConfig.DebugMode and store it in PlayerPrefs. In debug mode, five taps on top-right before
 * the sequence starts set cheat and send a Lua event. OnGUI draws the FPS readout and the unbind
 * toggle only when DebugMode and cheat are both set.
 */
using UnityEngine;

public class DebugUI : MonoBehaviour
{
    public static bool showDebugOption = true;
    static string unBind_key = "DebugUI_unBind"; 

    static bool fpsShow = false;
    float fps;
    int frame;
    double frameStartTime;
    public static int networkDelay = 0;
    public static bool unBind = false;
    public static bool cheat = false;

    Rect[] rects;
    /// <summary>
    /// Taps counted in each corner, with indexes matching rects.
    /// </summary>
    byte[] clickCount = new byte[4];
    Vector3 ve3Init = new Vector3(-1, -1, -1);
    /// <summary>
    /// Bit n is set once corner n has had its three taps, and any wrong tap clears all bits.
    /// </summary>
    int key;

    void Awake()
    {
        // Without a saved value, unBind keeps its current static value.
        if (PlayerPrefs.HasKey(unBind_key))
        {
            unBind = PlayerPrefs.GetInt(unBind_key) == 1;
        }

        // The corner rectangles use GUI coordinates with the origin at the top-left, sized from
        // the screen as it is in Awake.
        rects = new Rect[] {
            new Rect(0, 0, 100, 100),
            new Rect(Screen.width - 100, 0, 100, 100),
            new Rect(Screen.width - 100, Screen.height - 100, 100, 100),
            new Rect(0, Screen.height - 100, 100, 100),
        };
    }

    void OnGUI()
    {
        if (GameConfig.DebugMode && cheat)
        {
            int h = 30;
            if (Screen.width > 1280)
            {
                GUI.skin.label.fontSize = 30;
                GUI.skin.button.fontSize = 30;
                GUI.skin.toggle.fontSize = 30;
                h = 50;
            }
            else
            {
                GUI.skin.label.fontSize = 20;
                GUI.skin.button.fontSize = 20;
                GUI.skin.toggle.fontSize = 20;
            }

            fpsShow = GUI.Toggle(new Rect(100, Screen.height - 50, 50, 50), fpsShow, new GUIContent("FPS"));
            if (fpsShow)
            {
                GUI.Box(new Rect(110, Screen.height - 30, 600, 30), string.Empty);
                GUI.Label(new Rect(120, Screen.height - 30  , 1000, 40), "FPS : " + fps.ToString("f2") +
                    "  VGA : " + Screen.width + "x" + Screen.height + "  Network:" + networkDelay + "ms mem:" + LuaHelper.getAvailMemory() + "/" + LuaHelper.getTotalMemory());
            }

            if (showDebugOption)
            {
                GUI.Box(new Rect(Screen.width / 2 - 100, 10, 300, 50 * 2 + 10), string.Empty);

                bool oldUnBind = unBind;
                unBind = GUI.Toggle(new Rect(Screen.width / 2 - 50, 50, 100, 50), unBind, "解绑设备");

                // PlayerPrefs is written only on the frame the toggle changes, as 1 or 0.
                if (oldUnBind != unBind)
                {
                    PlayerPrefs.SetInt(unBind_key, unBind ? 1 : 0);
                }
            }
        }

    }

    void Start()
    {
        frameStartTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (GameConfig.DebugMode)
        {
            frame++;
            // Real time ignores timeScale. After just over a second, fps holds the frame count for
            // that interval: 58 frames shows 58.00.
            if (Time.realtimeSinceStartup - frameStartTime > 1)
            {
                fps = frame;
                frame = 0;
                frameStartTime = Time.realtimeSinceStartup;
            }
        }

        bool onError = false;
        Vector3 ve3 = ve3Init;
        bool isTouchDown = false;

        // Only the frame a single finger touches down counts as a tap, however long it stays down.
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            ve3 = Input.GetTouch(0).position;
            isTouchDown = true;
        }

        if (isTouchDown)
        {
            // Touch positions have their origin at the bottom-left, so y is flipped. On a screen
            // 1080 high, a touch at (20, 1050) becomes (20, 30), which is inside the top-left
            // rect.
            Vector2 v2 = new Vector3(ve3.x, -(ve3.y - Screen.height));

            if (rects[0].Contains(v2))
            {
                // The first corner only counts while no step is done, so tapping it again later
                // restarts the sequence.
                if (key == 0)
                {
                    clickCount[0]++;
                    if (clickCount[0] == 3)
                    {
                        key |= 1 << 0;
                        clickCount[0] = 0;
                    }
                    else if (clickCount[0] > 3)
                    {
                        onError = true;
                    }
                }
                else
                {
                    onError = true;
                }
            }
            else if (rects[1].Contains(v2))
            {
                if ((key & (1 << 0)) == 1 << 0)
                {
                    clickCount[1]++;
                    if (clickCount[1] == 3)
                    {
                        key |= 1 << 1;
                        clickCount[1] = 0;
                    }
                    else if (clickCount[1] > 3)
                    {
                        onError = true;
                    }
                }
                else if (GameConfig.DebugMode)
                {
                    // Outside the sequence in debug mode, top-right taps count toward five. At
                    // five, cheat is set, Lua is told, and onError then clears all counters.
                    clickCount[1]++;
                    if (clickCount[1] == 5)
                    {
                        clickCount[1] = 0;
                        cheat = true;

                        LuaScriptMgr.SendEventToLua(new object[] { EventCode.EVENT_CHEAT_OPEN });

                        onError = true;
                    }
                }
                else
                {
                    onError = true;
                }

            }
            else if (rects[2].Contains(v2))
            {
                // Each later corner counts only once the previous corner's bit is set; otherwise
                // the tap resets everything.
                if ((key & (1 << 1)) == 1 << 1)
                {
                    clickCount[2]++;
                    if (clickCount[2] == 3)
                    {
                        key |= 1 << 2;
                        clickCount[2] = 0;
                    }
                    else if (clickCount[2] > 3)
                    {
                        onError = true;
                    }
                }
                else
                {
                    onError = true;
                }
            }
            else if (rects[3].Contains(v2))
            {
                if ((key & (1 << 2)) == 1 << 2)
                {
                    clickCount[3]++;
                    if (clickCount[3] == 3)
                    {
                        key |= 1 << 3;
                        clickCount[3] = 0;
                    }
                    else if (clickCount[3] > 3)
                    {
                        onError = true;
                    }
                }
                else
                {
                    onError = true;
                }

            }
            else
            {
                // A tap outside all four corners resets the sequence.
                onError = true;
            }

            // All four bits set gives 15 (1 + 2 + 4 + 8).
            if (key == (1 << 0) + (1 << 1) + (1 << 2) + (1 << 3))
            {
                GameConfig.DebugMode = !GameConfig.DebugMode;
                PlayerPrefs.SetString("lop_DebugMode", GameConfig.DebugMode ? "true" : "false");
                // onError is reused here so key and counters clear after a toggle, and the next
                // toggle needs the full sequence again.
                onError = true;
            }

            if (onError)
            {
                key = 0;

                for (int i = 0; i < clickCount.Length; ++i)
                {
                    clickCount[i] = 0;
                }
            }
        }
    }              
}
