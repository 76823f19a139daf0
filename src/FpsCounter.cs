/*
 * Counts frames per second of real time while GameConfig.DebugMode is on. When the on-screen FPS
 * toggle is checked, it shows that rate with the screen size and DebugUI.networkDelay. Update
 * counts frames and publishes the count once more than a second has passed, and OnGUI only reads
 * the result.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 
using UnityEngine.UI;

/// <summary>
/// <para>FPS计数器</para>
/// </summary>
public class FpsCounter : MonoBehaviour
{
    public static int networkDelay = 0;
    float fps = 0;             //算出来的FPS      
    int frame = 0;             //当前渲染总帧数      
    double frameStartTime = 0;  //当前时间               
    bool fpsShow = false;

    void OnGUI()
    {
        if (GameConfig.DebugMode)
        {
            GUI.skin.label.fontSize = 20;
            // The toggle state lives in this instance and starts unchecked each time the component
            // is created.
            fpsShow = GUI.Toggle(new Rect(100, Screen.height - 30, 50, 30), fpsShow, new GUIContent("FPS"));
            if (fpsShow)
            {
                GUI.Box(new Rect(110, Screen.height - 30 , 400, 30), string.Empty);
                GUI.Label(new Rect(120, Screen.height - 30  , 1000, 40), "FPS : " + fps.ToString("f2") + 
                    "  VGA : " + Screen.width + "x" + Screen.height + "  Network:" + DebugUI.networkDelay + "ms");
            }
        }
    }

    void Start()
    {
        //初始化当前时间                       
        frameStartTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (GameConfig.DebugMode)
        {
            frame++; //每次刷新帧数加1              
            //当前时间与记录的时间相减。如果大于常量 那么更新FPS。这里当然也可以用Time.deltaTime<>但是使用realTimeSinceStartup更精确 。                 
            if ((Time.realtimeSinceStartup - frameStartTime) > 1)
            {
                // An interval of 1.02 s holding 60 frames gives fps 60; the count is not divided
                // by the elapsed time.
                this.fps = this.frame; //赋值当前帧数给fps                      
                this.frame = 0;        //重置帧计数器                       
                this.frameStartTime = Time.realtimeSinceStartup; //根据当前时间来计算 
            }
        }
    }
}
