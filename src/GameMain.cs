/*
 * Boots the client and then hands control to Lua. Awake fixes landscape auto-rotation, 30 fps and
 * a sound manager, and keeps this object across scenes. Start replaces any earlier instance and
 * its three UI roots, loads config only on the first run, waits for asset bundles, creates the
 * animation and top roots, and chains into Start2, which shows the cover image and adds
 * GameStartUI. Start3, reached through the static DoStart3, builds the audio and effect pools,
 * starts the Lua manager, calls the Lua entry with the three roots, then clears clientReset and
 * sets loadedOK. Frame callbacks, focus and invoke results, scene loads and quit are forwarded to
 * Lua.
 */
using UnityEngine;
using System.Collections;

public class GameMain : MonoBehaviour
{
    public static GameObject uiRoot = null;
    public static GameObject aniUIRoot = null;
    public static GameObject topUIRoot = null;
    public static GameMain Instance = null;
    public GameObject fengmianGo;//封面图片
    public static bool firstRun = true;

    // 后台普通音效音乐管理Mgr
    private static SoundManager m_SoundMgr;
    public static pelvidor.PoolSpawn audioPool;
    public static pelvidor.PoolSpawn effectPool;
    public static GameObject herosGo;//整个场景人物的根容器
    public static bool clientReset = false;
    public static bool loadedOK = false;//销毁旧界面、加载新界面的时候要做些必须要的处理，用loadedOK做限制忽略点击
    public static float startTime;

    public delegate void OnStartCoroutine(object _param);

    /// <summary>
    /// The check after Init only ends this coroutine early, so the caller resumes the same way
    /// whether or not the bundles are ready.
    /// </summary>
    IEnumerator GameStart()
    {
	    yield return AssetBundleManager.Init();
        if(!AssetBundleManager.ready)
            yield break;
    }

    /// <summary>
    /// Runs before Start, and sets no Instance. DontDestroyOnLoad keeps this object when scenes
    /// change.
    /// </summary>
    void Awake() 
    {
        InitOrientation();
        startTime = Time.realtimeSinceStartup;
        loadedOK = false;
        Application.targetFrameRate = 30;
        m_SoundMgr = NGUITools.AddMissingComponent<SoundManager>(this.gameObject);
        DontDestroyOnLoad(this.gameObject);
    }

    public IEnumerator Start () 
    {
        // Requires an object named "logo" in the scene, which is scaled by UIRoot's pixel size
        // adjustment.
        GameObject logoGo = GameObject.Find("logo");
        float scale = UIRoot.GetPixelSizeAdjustment(logoGo);
        logoGo.transform.localScale = Vector3.one * scale;

		// A non-null Instance is an earlier GameMain that survived a scene load; it and its roots
		// are destroyed immediately so only this one remains. InitData therefore runs only for the
		// first instance.
		if(Instance != null)
        {
			DestroyImmediate(uiRoot);
			DestroyImmediate(aniUIRoot);
			DestroyImmediate(topUIRoot);
			DestroyImmediate(Instance.gameObject);
            DontDestroyOnLoad(this.gameObject);
            firstRun = false;
        }
		else
		{
            Shader.EnableKeyword("IS_ANDROID");//通知shader脚本加载keyword，android集成shader keyword
            Instance = this;
            this.InitData();
        }

        Debuger.Log("11111111111111111111");
        // Set in both branches, so from here on Instance always refers to this component.
        Instance = this;
        uiRoot = GameObject.Find("UI Root");

        // On a reset the cover is shown first, so it stays on screen while caches, the UI factory
        // and loaded bundles are cleared; the Lua manager is created only on a normal start.
        if (clientReset)
        {//更新素材的时候，需要关闭界面并清除缓存再更新           
            yield return this.StartCoroutine(showFengmian());
            ResourceManager.ClearCache();
            UIFactory.clear();
            AssetBundleManager.clearAll();
        }
        else
        {
            LuaScriptMgr.create();
        }
        yield return GameStart();

        // serverNotice receives 2 here, after InitData sent 1 on the first run.
        LuaHelper.serverNotice(2);

        Debuger.Log("222222222222222222222222");
        GameObject prefab = Resources.Load<GameObject>("AniUIRoot");
        aniUIRoot = (GameObject)GameObject.Instantiate(prefab);

        prefab = Resources.Load<GameObject>("TopUIRoot");
        topUIRoot = (GameObject)GameObject.Instantiate(prefab);

        // With DontDestroyOnLoad the three roots outlive scene loads until a later Start destroys
        // them.
        DontDestroyOnLoad(uiRoot);
        DontDestroyOnLoad(aniUIRoot);
        DontDestroyOnLoad(topUIRoot);
        // Started as a separate coroutine, so Start ends without waiting for it.
        StartCoroutine(Start2());
    }
    /// <summary>
    /// In LocalMode the image comes from a file; otherwise the JPG/LoginJPG bundle's first asset
    /// must be a TextAsset holding encoded image bytes, and the bundle is unloaded with its assets
    /// once decoded.
    /// </summary>
    IEnumerator showFengmian()
    {
        UITexture texture = fengmianGo.GetComponentInChildren<UITexture>();
        Texture2D texture2D = null;
        if (GameConfig.LocalMode)
        {
            texture2D = ResourceManager.loadTexture2DFromFile("LoginJPG");
        }
        else
        {
            string abName = "JPG/LoginJPG";
            yield return AssetBundleManager.LoadAssetBundle(abName);
            AssetBundle ab = AssetBundleManager.GetLoadedAssetBundle(abName);
            Object[] assets = ab.LoadAllAssets();

            // LoadImage resizes the texture to the decoded image, so the 2x2 size is only a
            // starting size.
            texture2D = new Texture2D(2, 2);
            texture2D.LoadImage(((TextAsset)assets[0]).bytes);

            AssetBundleManager.UnloadAssetBundle(abName, true);
        }


        texture.mainTexture = texture2D;

        // Zero anchor offsets stretch the cover over uiRoot. Because fengmianGo is then cleared,
        // this method can run only once per instance.
        texture.SetAnchor(uiRoot, 0, 0, 0, 0);
        texture.transform.localScale = Vector3.one;
        fengmianGo = null;
        texture.gameObject.SetActive(true);
    }
    public IEnumerator Start2()
    {
        Debuger.Log("333333333333333333");
        // Start already showed the cover when clientReset was set, which keeps it to one call per
        // startup.
        if (!clientReset)
        {
            yield return this.StartCoroutine(showFengmian());
        }

        GameObject prefab = ResourceManager.LoadGO("GameStartUI", true, false);
        NGUITools.AddChild(uiRoot, prefab);
    }

    /// <summary>
    /// Existing pools are despawned before being replaced, and each yield return 0 waits one frame
    /// between setup steps before Lua starts.
    /// </summary>
    public IEnumerator Start3()
    {      
        if (audioPool != null)
        {
            audioPool.deSpawnAll();
        }
        yield return 0;
        audioPool = pelvidor.PoolSpawn.createPool<AudioSource>("audioPool", gameObject.transform);
        if (effectPool != null)
        {
            effectPool.deSpawnAll();
        }
        effectPool = pelvidor.PoolSpawn.createPool<GameObject>("effectPool", gameObject.transform);
        yield return 0;
        ResourceManager.GetInstance();
        yield return 0;
        Debuger.Log("66666666666666666666666666");
        LuaScriptMgr.Instance.Start();
        LuaInterface.LuaFunction luaEntry = LuaScriptMgr.lua.GetFunction("LuaEntry");
        // Clearing clientReset here makes the next startup take the normal path.
        luaEntry.Call(uiRoot, aniUIRoot, topUIRoot);
        Debuger.Log("77777777777777777777777777777");
        clientReset = false;
        loadedOK = true;

    }

    /// <summary>
    /// Needs Instance, which Start sets, so it must not be called before Start runs.
    /// </summary>
    public static void DoStart3()
    {
        Instance.StartCoroutine(Instance.Start3());
    }

    /// <summary>
    /// Config is loaded before the path info and user action data that follow it.
    /// </summary>
    void InitData()
    {
        GameConfig.loadConfig();
        AssetFileManager.InitPathInfo();
        ObbDownloader.InitPathInfo();
        FileManager.initUserActionData();
        LuaHelper.serverNotice(1);
    }

    public static void showMessage(string message)
    {
        showMessage2(message);
    }

    /// <summary>
    /// Depends on uiRoot, so it works only after Start has found the UI root.
    /// </summary>
    private static void showMessage2(string message)
    { 
        GameObject prefab = ResourceManager.LoadGO("SimpleMessageUI", true, false);

        GameObject go = NGUITools.AddChild(uiRoot, prefab);

        SimpleMessageUI messageUI = go.GetComponent<SimpleMessageUI>();

        messageUI.setMessage(message);
    }
    /// <summary>
    /// Update, LateUpdate and FixedUpdate each forward to the Lua manager only when it exists, and
    /// catch and log exceptions so they do not propagate out of the Unity callback.
    /// </summary>
    void Update()
    {
        if (LuaScriptMgr.Instance != null)
        {
            try
            {
                LuaScriptMgr.Instance.Update();
            }
            catch (System.Exception e)
            {
                Debuger.LogError(e);
            }
        }
    }

    void LateUpdate()
    {
        if (LuaScriptMgr.Instance != null)
        {
            try
            {
                LuaScriptMgr.Instance.LateUpdate();
            }
            catch (System.Exception e)
            {
                Debuger.LogError(e);
            }
        }
    }

    void FixedUpdate()
    {
        if (LuaScriptMgr.Instance != null)
        {
            try
            {
                LuaScriptMgr.Instance.FixedUpdate();
            }
            catch (System.Exception e)
            {
                Debuger.LogError(e);
            }
        }
    }

    /// <summary>
    /// Logs how many seconds the asynchronous unload took.
    /// </summary>
    public IEnumerator UnloadUnusedAssets()
    {
        float t1 = Time.realtimeSinceStartup;
        AsyncOperation ao = Resources.UnloadUnusedAssets();
        yield return ao;
        Debuger.Log("GameMain:UnloadUnusedAssets() time=" + (Time.realtimeSinceStartup-t1));
    }

    void OnDestroy()
    {
    }
    /// <summary>
    /// The Lua quit callback runs before the Lua manager is destroyed.
    /// </summary>
    void OnApplicationQuit()
    {
        if (LuaScriptMgr.LuaApplicationQuit != null)
        {
            LuaScriptMgr.LuaApplicationQuit.Call();
        }
        if (LuaScriptMgr.Instance != null)
        {
            LuaScriptMgr.Instance.Destroy();
        }
        Debuger.Log("OnApplicationQuit()");
    }

    /// <summary>
    /// This method and FocusChange wrap their string in an event array tagged with an EventCode and
    /// send it to Lua.
    /// </summary>
    public void OnInvokeResult(string result)
    {
        Debuger.LogFormat("Receive result:{0}", result);
        LuaScriptMgr.SendEventToLua(new object[] { EventCode.EVENT_INVOKE_RESULT, result });
    }
    public void FocusChange(string isFocus)
    {
        Debuger.LogFormat("FocusChange result:{0}", isFocus);
        LuaScriptMgr.SendEventToLua(new object[] { EventCode.EVENT_FOCUS_CHANGE, isFocus });
    }  
    public void setStartCoroutine(OnStartCoroutine _delegate, object _param, float disappearTime, LuaInterface.LuaFunction callback = null)
    {
        // Starts on Instance rather than this, so the coroutine runs on the surviving GameMain.
        Instance.StartCoroutine(Instance.IEStartCoroutine(_delegate, _param, disappearTime, callback));
    }
    /// <summary>
    /// Waits time seconds, calls the delegate with _param, then calls and disposes the Lua callback
    /// if one was given.
    /// </summary>
    public IEnumerator IEStartCoroutine(OnStartCoroutine _delegate, object _param, float time, LuaInterface.LuaFunction callback = null)
    {
        yield return new WaitForSeconds(time);
        _delegate(_param);
        if (callback != null)
        {
            callback.Call();//回调销毁自己
            callback.Dispose();
        }
    }

    void OnLevelWasLoaded(int level) 
    {
        LuaScriptMgr.SendEventToLua(new object[] { EventCode.EVENT_SCENE_LOADED });
        Debuger.LogWarningFormat("OnLevelWasLoaded :{0}", level);
    }
    /// <summary>
    /// On error the callback is skipped and the error is logged only when sendErrorLog is true; on
    /// success the callback receives step. The WWW is disposed in both cases.
    /// </summary>
    public IEnumerator httpGet(string url, int step, FileManager.OnFinishUserActionCallback callback, bool sendErrorLog = true)
    {
        WWW w = new WWW(url);
        yield return w;
        if (w.error != null)
        {
            if (sendErrorLog)
            {
                Debuger.LogError("httpGet error:" + url + ", error=" + w.error);
            }
        }
        else if (callback != null)
        {
            Debuger.LogFormat("httpGet success step:{0}", step);
            callback(step);
        }
        w.Dispose();
    }

    void InitOrientation()
    {
        // Auto-rotation is limited to the two landscape orientations.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }
}
