/*
 * Gives Lua scripts one static entry point into the Unity, NGUI, pooling, sound, resource and
 * Android code. Lua functions passed in are wrapped in C# delegates. Most wrappers record the
 * delegate and its function in a shared static table, and a script must later pass that same
 * delegate to RemoveLuaFuncion to release the function. Work that has to wait, such as scene,
 * bundle, HTTP or image loading, runs as a coroutine on GameMain.Instance, and the results come
 * back by calling a Lua function or sending an event to Lua. The remaining methods are thin
 * forwards to the managers and pools, plus Android calls that catch and log any exception and then
 * return a fallback value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using LuaInterface;
using pelvidor;
   
/// <summary>
/// Every helper is static; the class derives from MonoBehaviour but none of its members need an
/// instance, and coroutines are started on GameMain.Instance instead.
/// </summary>
public class LuaHelper : MonoBehaviour
{
	public LuaHelper()
	{
	}
   
	/// <summary>
	/// Maps each wrapper delegate handed out by the factory methods to the LuaFunction it calls.
	/// The entry is what lets RemoveLuaFuncion find and release that function. The table is static,
	/// so entries from every caller live together until they are removed.
	/// </summary>
	private static Hashtable delegate2LuaFuncs=new Hashtable();
	
	/// <summary>
	/// Hashtable.Add throws ArgumentException if the key is already present. Each caller builds a
	/// new delegate per call, so each call adds its own entry.
	/// </summary>
	private static void recordLuaFunc(object key,LuaFunction func)
	{
		delegate2LuaFuncs.Add(key,func);
	}
   
	/// <summary>
	/// A null action, or one that was never recorded, does nothing. For a known delegate the
	/// LuaFunction is released and its entry dropped. This does not unsubscribe the delegate from
	/// any event it was attached to.
	/// </summary>
	public static void RemoveLuaFuncion(System.Object action)
	{
		if(action!=null)
        {
			if(delegate2LuaFuncs.Contains(action))
            {
				LuaFunction func=delegate2LuaFuncs[action] as LuaFunction;
				// Releasing first and removing second means a failed lookup can never leave a
				// released function still in the table.
				func.Release();
				delegate2LuaFuncs.Remove(action);
            }
        }
	}
   
	/// <summary>
	/// Copies the GPU contents of rt into a new CPU-readable texture. The RGB24 format drops alpha
	/// and the texture has no mipmaps.
	/// </summary>
	public static Texture2D RenderTextureToTexture2D(RenderTexture rt)
	{
		Texture2D tex=new Texture2D(rt.width,rt.height,TextureFormat.RGB24,false);
		// ReadPixels reads from whatever RenderTexture is active, so rt has to be made active
		// before the read.
		RenderTexture.active=rt;
		tex.ReadPixels(new Rect(0,0,rt.width,rt.height),0,0);
		// Apply uploads the pixels just read into the texture so the result can be drawn.
		tex.Apply();
		// Clears the active target so later rendering does not keep drawing into rt.
		RenderTexture.active=null;
		return tex;
	}

    public static void ChangeBiuldColor(GameObject go,Color color)
    {
        // Only objects that carry a FastRealtimeShadow component are recoloured; any other object
        // is left untouched.
        if(go.GetComponent<FastRealtimeShadow>()!=null)
        {
            // AddMissingComponent reuses an existing ChangeColor, so repeated calls recolour
            // through a single component.
            ChangeColor cc = NGUITools.AddMissingComponent<ChangeColor>(go);
            cc.Change(color);
        }
    }

    public static void ChangePlaneColor(GameObject go, Color color)
    {
        ChangePlaneColor cc = NGUITools.AddMissingComponent<ChangePlaneColor>(go);
        cc.Change(color);
    }

    /// <summary>
    /// true adds a BlockBlink component if none is present; false destroys an existing one. Destroy
    /// is deferred, so the component is gone only after the current frame.
    /// </summary>
    public static void BlockBlink(GameObject go, bool isBlink)
    {
        if(isBlink)
        {
            NGUITools.AddMissingComponent<BlockBlink>(go);
        }
        else
        {
            BlockBlink bb = go.GetComponent<BlockBlink>();
            if (bb != null)
                GameObject.Destroy(bb);
        }
    }

    /// <summary>
    /// Both branches write to sharedMaterials. Every renderer that uses those material assets
    /// changes as well, not only the renderers under go.
    /// </summary>
    public static void ChangeBuyerGray(GameObject go,bool isGray)
    {
        Shader normalShader;
        Color normalColor;
        Renderer[] renders = go.GetComponentsInChildren<Renderer>();
        if (isGray)
        {
            // Gray mode uses a black colour with 0.8 alpha and a 0.75 _Cutoff. The normal branch
            // sets white and a different shader, but it leaves _Cutoff at whatever value it
            // already has.
            normalColor = new Color(0, 0, 0, 0.8f);
            normalShader = Shader.Find("z/JianYing-SA");
            for(int i=0;i<renders.Length;i++)
            {
                for(int j=0;j<renders[i].sharedMaterials.Length;j++)
                {
                    Material mat = renders[i].sharedMaterials[j];
                    // Material slots can be empty, so null entries are skipped.
                    if(mat!=null)
                    {
                        mat.shader = normalShader;
                        mat.color = normalColor;
                        mat.SetFloat("_Cutoff", 0.75f);
                    }
                }
            }
        }
        else
        {
            normalColor = new Color(1, 1, 1, 1);
            normalShader = Shader.Find("Unlit/Transparent_Pro-SA");
            for (int i = 0; i < renders.Length; i++)
            {
                for (int j = 0; j < renders[i].sharedMaterials.Length; j++)
                {
                    Material mat = renders[i].sharedMaterials[j];
                    if (mat != null)
                    {
                        mat.shader = normalShader;
                        mat.color = normalColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tints every UISprite, and the hover, pressed and default colours of every UIButton, under go
    /// to black or white. Each keeps its own alpha. For example, a sprite at alpha 0.4 becomes
    /// (0,0,0,0.4) when isGray is true.
    /// </summary>
    public static void ChangeGray(GameObject go, bool isGray)
    {
        UISprite[] sprites = go.GetComponentsInChildren<UISprite>();
        int len = sprites.Length;
        // color is one shared value whose alpha is overwritten before each assignment, so no
        // target's alpha leaks into the next.
        Color color = (isGray)? Color.black : Color.white;
        for (int i = 0; i < len; i++ )
        {
            color.a = sprites[i].color.a;
            sprites[i].color = color;
        }
        UIButton[] btns = go.GetComponentsInChildren<UIButton>();
        foreach(var btn in btns)
        {
            color.a = btn.hover.a;
            btn.hover = color;
            color.a = btn.pressed.a;
            btn.pressed = color;
            color.a = btn.defaultColor.a;
            btn.defaultColor = color;
        }
    }

	/// <summary>
	/// Only sets the static GameMain.clientReset flag; whatever acts on that flag lives in
	/// GameMain.
	/// </summary>
	public static void ClientReset()
	{
		GameMain.clientReset=true;
	}

	public static int NameToLayer(string layerName)
	{
		return LayerMask.NameToLayer(layerName);
	}

	/// <summary>
	/// Wraps a parameterless Lua function as a C# Action and records the pair, so the caller must
	/// pass the returned Action to RemoveLuaFuncion to release func.
	/// </summary>
	public static Action Action(LuaFunction func)
	{
		Action action=delegate{
			func.Call();
		};
		recordLuaFunc(action,func);
		return action;
	}
	
    /// <summary>
    /// Assigning onClick replaces any click handler already on go. The handler sends a button-click
    /// event to Lua carrying lua_instid and go. No LuaFunction is involved, so nothing is recorded.
    /// </summary>
    public static void SetOnClick(GameObject go, double lua_instid)
    {
        UIEventListener.Get(go).onClick = (GameObject go2) =>
        {
            LuaScriptMgr.SendEventToLua((int)FarmLuaEventType.LET_ButtonOnClick, lua_instid, go);
        };
    }

    /// <summary>
    /// The VoidDelegate, ObjectDelegate, BoolDelegate and VectorDelegate factories below all follow
    /// the same pattern. Each one forwards the NGUI callback arguments unchanged to func and
    /// records the delegate for RemoveLuaFuncion.
    /// </summary>
    public static UIEventListener.VoidDelegate VoidDelegate(LuaFunction func)
	{
		UIEventListener.VoidDelegate del = delegate(GameObject go) {
			func.Call(go);
		};
		recordLuaFunc(del,func);
		return del;
	}

	public static UIEventListener.ObjectDelegate ObjectDelegate(LuaFunction func)
	{
		UIEventListener.ObjectDelegate del = delegate(GameObject go, GameObject draggedObject) {
			func.Call(go, draggedObject);
		};
		recordLuaFunc(del,func);
		return del;
	}

	public static UIEventListener.BoolDelegate BoolDelegate(LuaFunction func)
	{
		UIEventListener.BoolDelegate del = delegate(GameObject go, bool state) {
			func.Call(go,state);
		};
		recordLuaFunc(del,func);
		return del;
	}

	public static UIEventListener.VectorDelegate VectorDelegate(LuaFunction func)
	{
		UIEventListener.VectorDelegate del = delegate(GameObject go, Vector2 v2) {
			func.Call(go, v2);
		};
		recordLuaFunc(del,func);
		return del;
	}

    /// <summary>
    /// Hands the tween a callback that sends a dialog-tween-completed event to Lua with lua_instid
    /// and tweenType. SetOnFinished replaces the tween's current finish callbacks, and nothing is
    /// recorded here.
    /// </summary>
    public static void SetTweenOnfinish(UITweener tween, double lua_instid,int tweenType)
    {
        EventDelegate.Callback finish = delegate(){
                LuaScriptMgr.SendEventToLua((int)FarmLuaEventType.LET_DialogTweenCompleted, lua_instid, tweenType);
        };
        tween.SetOnFinished(finish);
    }

	/// <summary>
	/// When the tween finishes, func is called with the tween's GameObject. This delegate is not
	/// put in the table, so RemoveLuaFuncion cannot find it.
	/// </summary>
	public static void SetTweenOnfinish(UITweener tween,LuaFunction func)
	{
		EventDelegate.Callback finish=delegate(){
			func.Call(tween.gameObject);
		};
		tween.SetOnFinished(finish);
	}

	public static void ClearTweenOnfinish(UITweener tween)
	{
		tween.ClearOnFinished();
	}

	/// <summary>
	/// EventDelegate.Add appends the handler to onChange. Calling this twice with the same bar
	/// therefore calls Lua twice per change.
	/// </summary>
	public static void SetProgressBarValueChanged(UIProgressBar progressBar,LuaFunction func)
	{
		EventDelegate.Callback handler=delegate(){
			func.Call(progressBar);
		};
		EventDelegate.Add(progressBar.onChange,handler);
		recordLuaFunc(handler,func);
	}

	public static void SetScrollViewStopMoving(UIScrollView usv,LuaFunction func)
	{
		// The four scroll-view helpers use +=, so repeated calls stack handlers on the same
		// UIScrollView event. Each handler is recorded for RemoveLuaFuncion, which releases func
		// but leaves the subscription in place.
		UIScrollView.OnDragNotification del=delegate(){
			func.Call();
		};
		usv.onStoppedMoving+=del;
		recordLuaFunc(del,func);
	}

	public static void SetScrollViewStartMoving(UIScrollView usv,LuaFunction func)
	{
		UIScrollView.OnDragNotification del=delegate(){
			func.Call();
		};
		usv.onDragStarted+=del;
		recordLuaFunc(del,func);
	}

	public static void SetScrollViewPressed(UIScrollView usv,LuaFunction func)
	{
		UIScrollView.OnDragNotification del=delegate(){
			func.Call();
		};
		usv.onPressed+=del;
		recordLuaFunc(del,func);
	}

	public static void SetScrollViewReleased(UIScrollView usv,LuaFunction func)
	{
		UIScrollView.OnDragNotification del=delegate(){
			func.Call();
		};
		usv.onReleased+=del;
		recordLuaFunc(del,func);
	}

	/// <summary>
	/// Forwards sender and event args to func unchanged and records the handler like the other
	/// factories.
	/// </summary>
	public static CommonEventHandler CommonEventHandler(LuaFunction func)
	{
		CommonEventHandler handler=delegate(System.Object sender,System.EventArgs eventArgsItemInfo){
			func.Call(sender,eventArgsItemInfo);
		};
		recordLuaFunc(handler,func);
		return handler;
	}

	public static void UIGridClear(UIGrid uiGrid)
	{
		// hideInactive is turned off on the grid before its children are removed.
		uiGrid.hideInactive=false;
		// 清空缓冲列表
		var len=uiGrid.transform.childCount;
		// The loop runs from the last child to the first. DestroyImmediate removes a child at once
		// and shifts the indices after it; walking backward keeps every index that is still to be
		// visited valid.
		for(int i=len-1;i>-1;--i)
		{
			GameObject.DestroyImmediate(uiGrid.transform.GetChild(i).gameObject);
		}
	}

    /// <summary>
    /// parentUI needs a direct child named "cache_xxx" for FindChild to return it. The grid is
    /// first handed to UIFactory.deSpawnComponent with that cache as the target.
    /// </summary>
    public static void UIGridClearCache(UIGrid uiGrid, GameObject parentUI)
    {
        uiGrid.hideInactive = false;
        Transform parentTran = parentUI.transform.FindChild("cache_xxx");
        UIFactory.deSpawnComponent(uiGrid.gameObject, parentTran.gameObject);
        // If UIFactory now reports the grid itself as cached, its children are left alone and the
        // method stops.
        if (UIFactory.isCache(uiGrid.gameObject))
            return;
        // 清空缓冲列表
        var len = uiGrid.transform.childCount;
        for (int i = len - 1; i > -1; --i)
        {
            GameObject go = uiGrid.transform.GetChild(i).gameObject;
            // Children that UIFactory reports as cached survive; every other child is destroyed
            // immediately.
            if (UIFactory.isCache(go))
                continue;
            GameObject.DestroyImmediate(go);
        }
    }

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the children still exist and childCount is
	/// unchanged until then. Use ClearAllChildrenImmediate when they must be gone before the next
	/// line runs.
	/// </summary>
	public static void ClearAllChildren(GameObject go)
	{
		var len=go.transform.childCount;
		Transform tran=go.transform;
		for(int i=len-1;i>-1;--i)
        {
			GameObject.Destroy(tran.GetChild(i).gameObject);
        }
	}

	public static void ClearAllChildrenImmediate(GameObject go)
	{
		var len=go.transform.childCount;
		Transform tran=go.transform;
		for(int i=len-1;i>-1;--i)
		{
			GameObject.DestroyImmediate(tran.GetChild(i).gameObject);
		}
	}

    /// <summary>
    /// Follows the same cache rules as UIGridClearCache, but uses deferred Destroy and does not
    /// touch any grid settings.
    /// </summary>
    public static void ClearAllChildrenCache(GameObject go, GameObject parentUI)
    {
        Transform parentTran = parentUI.transform.FindChild("cache_xxx");
        UIFactory.deSpawnComponent(go, parentTran.gameObject);
        if (UIFactory.isCache(go))
            return;
        var len = go.transform.childCount;
        Transform tran = go.transform;
        for (int i = len - 1; i > -1; --i)
        {
            GameObject go_tmp = tran.GetChild(i).gameObject;
            if (UIFactory.isCache(go_tmp))
                continue;
            GameObject.Destroy(go_tmp);
        }
    }

	public static void LoadMap(string sceneName)
    {
        // The scene load runs as a coroutine on GameMain.Instance, so this call returns before the
        // scene has loaded.
        GameMain.Instance.StartCoroutine(AssetBundleManager.LoadScene(sceneName));
	}

	/// <summary>
	/// The Load and LoadGo overloads log the path, where they do, and defer to ResourceManager.
	/// When the bundle flag is not given it defaults to true, and the two-argument LoadGo passes
	/// false for cachePrefab.
	/// </summary>
	public static UnityEngine.Object Load(string path)
    {
        Debuger.LogWarningFormat("Load={0}",path);
	    return ResourceManager.Load(path, true);
	}

    public static UnityEngine.Object LoadGo(string path,bool autoUnloadBundle)
    {
        Debuger.LogWarningFormat("LoadGo={0}", path);
        return ResourceManager.LoadGO(path, autoUnloadBundle,false);
    }

    public static UnityEngine.Object LoadGo(string path, bool autoUnloadBundle,bool cachePrefab)
    {
        Debuger.LogWarningFormat("LoadGo={0}", path);
        return ResourceManager.LoadGO(path, autoUnloadBundle,cachePrefab);
    }

	public static UnityEngine.Object Load(string path, bool autoUnloadBundle)
    {
        Debuger.LogWarningFormat("Load={0}", path);
		return ResourceManager.Load(path, autoUnloadBundle);
	}

	public static UnityEngine.Object Load(string assetPath, Type type)
	{
		return ResourceManager.Load(assetPath, type, true);
	}

	public static UnityEngine.Object Load(string assetPath, Type type, bool autoUnloadBundle)
	{
		return ResourceManager.Load(assetPath, type, autoUnloadBundle);
	}

	/// <summary>
	/// Searches the controller's clips for an exact name match. An Animator with no runtime
	/// controller reports false.
	/// </summary>
	public static bool hasAnimation(Animator ani, string sName)
	{
		if (ani.runtimeAnimatorController)
		{
			foreach (AnimationClip tAnimationClip in ani.runtimeAnimatorController.animationClips)
			{
				if (tAnimationClip.name.CompareTo(sName) == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the length of the first clip whose name matches. -1 means there is no controller or
	/// no such clip, so callers must check for it before using the value as a time.
	/// </summary>
	public static float getAnimationTime(Animator ani, string sName)
    {
        if (ani.runtimeAnimatorController)
        {
            foreach (AnimationClip tAnimationClip in ani.runtimeAnimatorController.animationClips)
            {
                if (tAnimationClip.name.CompareTo(sName) == 0)
                {
                    return tAnimationClip.length;
                }
            }
        }
        return -1;
    }

	public static void PlayAnimation(Animator ani, string sName, int num, float time)
	{
		// AddMissingComponent puts one AnimatorEx on the animator's GameObject and reuses it on
		// every later call.
		AnimatorEx com = NGUITools.AddMissingComponent<AnimatorEx>(ani.gameObject);
		com.PlayAnimation(ani, sName, num, null, time);
	}

    public static void PlayAnimation(Animator ani, string sName, int num, float time, UIEventListener.VoidDelegate fun)
    {
        AnimatorEx com = NGUITools.AddMissingComponent<AnimatorEx>(ani.gameObject);
        com.PlayAnimation(ani, sName, num, fun, time);
    }

    public static void PlayAnimation2(Animator ani, string sName, int num, float time,int instId)
    {
        AnimatorEx com = NGUITools.AddMissingComponent<AnimatorEx>(ani.gameObject);
        com.PlayAnimation2(ani, sName, num, time,instId);
    }

	/// <summary>
	/// Pool keys are bare names: "fx/hit/spark" is spawned as "spark". A name with no '/' gives
	/// LastIndexOf -1 and Substring(0), so the name is kept whole.
	/// </summary>
	public static GameObject Effect_PlayAtPoint(Vector3 point, string sName, Quaternion rot, int scaleType,float effectTime)
    {
        int i = sName.LastIndexOf("/");
        sName = sName.Substring(i + 1);
        GameObject go = GameMain.effectPool.spawn(sName, effectTime);
        // A scaleType of -1 keeps the spawned object's own local rotation and only moves it; any
        // other value applies rot as its world rotation.
        if (scaleType == -1)
        {
            Transform tran = go.transform;
            Quaternion rotate = tran.localRotation;
            tran.position = point;
            tran.localRotation = rotate;
        }
        else
        {
            go.transform.position = point;
            go.transform.rotation = rot;
        }
        return go;
    }

    public static GameObject Effect_PlayInParent(Transform parentTran, string sName, Vector3 offSet, Quaternion rot, int scaleType, float effectTime)
    {
        int i = sName.LastIndexOf("/");
        sName = sName.Substring(i + 1);
        GameObject go = GameMain.effectPool.spawn(sName,effectTime);
        Transform tran = go.transform;
        // With scaleType -1 the pooled object's local position and rotation are saved first.
        // Changing Transform.parent keeps the world pose, so the saved local values are written
        // back afterwards to keep the prefab's offsets relative to the new parent.
        if (scaleType == -1)
        {
            Vector3 pos = tran.localPosition;
            Quaternion rotate = tran.localRotation;
            // If the object is already under parentTran, nothing is changed.
            if (tran.parent != parentTran)
            {
                tran.parent = parentTran;
                tran.localPosition = pos;
                tran.localRotation = rotate;
            }
        }
        else
        {
            // For any other scaleType, a null parentTran keeps the current parent, and offSet and
            // rot are then applied as local values relative to that parent.
            if (parentTran != null)
            {
                tran.parent = parentTran;
            }
            tran.localPosition = offSet;
            tran.localRotation = rot;
        }
        return go;
    }

   #region 声音

    /// <summary>
    /// The sound helpers in this region are direct forwards to SoundManager.Instance and add no
    /// logic of their own.
    /// </summary>
    public static void Sound_PlayBG(string fileName)
    {
        SoundManager.Instance.PlayBG(fileName);
    }

    public static void Sound_PlayBG2(string fileName,float startTime)
    {
        SoundManager.Instance.PlayBG(fileName,startTime);
    }

    public static void Sound_StopBG()
    {
        SoundManager.Instance.StopBG();
    }

    public static float Sound_GetBgVolume()
    {
        return SoundManager.Instance.BgVolume;
    }

    public static void Sound_SetBgVolume(float BgVolume)
    {
        SoundManager.Instance.BgVolume = BgVolume;
    }

    public static float Sound_GetEffectVolume()
    {
        return SoundManager.Instance.EffectVolume;
    }

    public static void Sound_SetEffectVolume(float EffectVolume)
    {
        SoundManager.Instance.EffectVolume = EffectVolume;
    }

    public static AudioSource Sound_PlayEffectAtPoint(string name, Vector3 point)
    {
        return SoundManager.Instance.PlayEffectAtPoint(name, point);
    }

    public static AudioSource Sound_PlayEffectAtPoint2(string name, Vector3 point, float volume, float pitch, bool loop)
    {
        return SoundManager.Instance.Play(name, point, volume, pitch, loop);
    }

    /// <summary>
    /// 播放指定时间的声音
    /// </summary>
    /// <param name="name"></param>
    /// <param name="point"></param>
    /// <param name="durTime"></param>
    /// <param name="loop"></param>
    /// <returns></returns>
    public static AudioSource Sound_PlayEffectAtPoint3(string name, Vector3 point, float durTime, bool loop)
    {
        return SoundManager.Instance.PlayEffectAtPointFullPath(name, point, durTime, loop);
    }
    #endregion

    // <summary>
    // 获取对象池
    // </summary>
    public static PoolSpawn getPoolSpawn(string name)
    {
        // Only "effectPool" and "audioPool" are recognised; any other name returns null. The pool
        // helpers below dereference pool directly, so callers must check for null.
        if (name.Equals("effectPool"))
        {
            return GameMain.effectPool;
        }
        else if (name.Equals("audioPool"))
        {
            return GameMain.audioPool;
        }
        return null;
    }

    // <summary>
    // 预先生产
    // </summary>
    public  static GameObject preSpawn(PoolSpawn pool, string prefabName, float aliveTime = -1) 
    {
        return pool.preSpawn(prefabName, aliveTime);
    }

    // <summary>
    // 预先生产
    // </summary>
    public static GameObject preSpawn2(PoolSpawn pool, string prefabName, Vector3 pos, Quaternion rot, float aliveTime = -1)
    {
        return pool.preSpawn(prefabName, pos, rot, aliveTime);
    }

    // <summary>
    // 生产实例
    // </summary>
    public static GameObject spawn(PoolSpawn pool, string prefabName, float aliveTime = -1)
    {
        // aliveTime defaults to -1, and that value is passed to the pool unchanged.
        return pool.spawn(prefabName, aliveTime); 
    }

    // <summary>
    // 生产实例
    // </summary>
    public static GameObject spawn2(PoolSpawn pool, string prefabName, Transform parent = null, float aliveTime = -1)
    {
        GameObject go = pool.spawn(prefabName, aliveTime);
        // With the default null parent, the spawned object is moved to the scene root.
        go.transform.parent = parent;
        return go;
    }

    // <summary>
    // 生产实例
    // </summary>
    public static GameObject spawn3(PoolSpawn pool, string prefabName, Vector3 pos, Quaternion rot, Transform parent = null, float aliveTime = -1)
    {
        GameObject go = pool.spawn(prefabName, aliveTime);
        go.transform.parent = parent;
        // pos and rot are local, so they are relative to parent, or are world values when parent
        // is null.
        go.transform.localPosition = pos;
        go.transform.localRotation = rot;
        return go;
    }

    // <summary>
    // 回收go
    // </summary>
    public static bool deSpawn(PoolSpawn pool, GameObject go) 
    { 
        // A null or already destroyed object counts as successfully despawned, and the pool is
        // never called.
        if(go==null)
        {
            return true;
        }
        return pool.deSpawn(go);
    }

    // <summary>
    // 回收所有的go
    // </summary>
    public static void deSpawnAll(PoolSpawn pool) 
    {
        pool.deSpawnAll();
    }

    // <summary>
    // 删除实例缓冲池中的一个gameobject
    // </summary>
    public static bool spawnRemove(PoolSpawn pool, GameObject go) 
    {
        return pool.remove(go);
    }

    // <summary>
    // 删除该类型的所有实例缓冲池对象
    // </summary>
    public static void spawnRemoveAll(PoolSpawn pool) 
    { 
        pool.removeAll(); 
    }

    public static void drawLine(Vector3 start, Vector3 end, Color c, float duration)
    {
        Debug.DrawLine(start,end, c,duration);

    }

    /// <summary>
    /// The Vector4 components are truncated to int and passed to SetAnchor in x, y, z, w order. For
    /// example, 2.7 becomes 2 and -2.7 becomes -2.
    /// </summary>
    public static void SetAnchor(GameObject child, GameObject parent, Vector4 pos)
    {
        UIRect uiRect = child.GetComponent<UIRect>();
        uiRect.SetAnchor(parent, (int)pos.x, (int)pos.y, (int)pos.z, (int)pos.w);
    }

    /// <summary>
    /// Sums the local x and y positions from the object up to and including the transform named
    /// like the UIRoot. Rotation and scale on the way are ignored. For example, a child at (10,5)
    /// under a panel at (100,0) under the root at (0,0) gives (110,5,0).
    /// </summary>
    public static Vector3 GetNGUIFullScreenPos(GameObject gameObject) 
    {
        UIRoot root = gameObject.GetComponentInParent<UIRoot>();
        if (root != null)
        {
            Transform tf = gameObject.transform;
            float dx = tf.localPosition.x;
            float dy = tf.localPosition.y;
            // The loop compares names, not references, and adds each parent's offset before
            // testing it, which is why the root's own local position is counted.
            while (tf != null && tf.name != root.name)
            {
                tf = tf.parent;
                dx += tf.localPosition.x;
                dy += tf.localPosition.y;
            }

            return new Vector3(dx, dy,0);
        }
        // With no UIRoot above the object, the result is the zero vector.
        return new Vector3();
    }

    /// <summary>
    /// Computes the same sum as the overload above, then adds _x and _y. Without a UIRoot only (_x,
    /// _y) is returned.
    /// </summary>
    public static Vector3 GetNGUIFullScreenPos(GameObject gameObject,float _x,float _y)
    {
        UIRoot root = gameObject.GetComponentInParent<UIRoot>();
        if (root != null)
        {
            Transform tf = gameObject.transform;
            float dx = tf.localPosition.x;
            float dy = tf.localPosition.y;
            while (tf != null && tf.name != root.name)
            {
                tf = tf.parent;
                dx += tf.localPosition.x;
                dy += tf.localPosition.y;
            }

            return new Vector3(dx + _x, dy + _y, 0);
        }
        return new Vector3(_x, _y);
    }

    /// <summary>
    /// 添加网格Collider组件
    /// </summary>
    /// <param name="gameObject"></param>
    public static void AddComponentMeshCollider(GameObject gameObject)
    {
        // A MeshRenderer takes priority. The SkinnedMeshRenderer branch assigns its sharedMesh to
        // the collider explicitly, so the collider uses that mesh as stored rather than the
        // animated pose.
        if (gameObject.GetComponent<MeshRenderer>() != null){
            gameObject.AddComponent<MeshCollider>();
        }
        else{
            if (gameObject.GetComponent<SkinnedMeshRenderer>() != null){
                SkinnedMeshRenderer skinnedMeshRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
                MeshCollider meshCollider = gameObject.AddComponent<MeshCollider>();
                meshCollider.sharedMesh = skinnedMeshRenderer.sharedMesh;
            }
        }
    }

    /// <summary>
    /// 添加盒装Collider组件
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="scale"></param>
    public static void AddComponentBoxCollider(GameObject gameObject, float scale) 
    {
        // A collider is added only when the object itself has a MeshRenderer or a
        // SkinnedMeshRenderer; renderers on children do not count.
        bool needAdd = false;
        if (gameObject.GetComponent<MeshRenderer>() != null)
        {
            needAdd = true;
        }
        else
        {
            if (gameObject.GetComponent<SkinnedMeshRenderer>() != null)
            { 
                needAdd= true;
            }
        }
        if(needAdd)
        {
            BoxCollider box = gameObject.AddComponent<BoxCollider>();
            Vector3 size = box.size;
            // Only x and z are scaled and y is kept. For example, a box of (2,3,2) with scale 0.5
            // becomes (1,3,1).
            size.Set(box.size.x * scale, box.size.y, box.size.z * scale);
            box.size = size;
        }
    }

    /// <summary>
    /// 添加球型Collider组件
    /// </summary>
    /// <param name="gameObject"></param>
    public static void AddComponentSphereCollider(GameObject gameObject) 
    {
        bool needAdd = false;
        if (gameObject.GetComponent<MeshRenderer>() != null)
        {
            needAdd = true;
        }
        else
        {
            if (gameObject.GetComponent<SkinnedMeshRenderer>() != null)
            {
                needAdd = true;
            }
        }
        if (needAdd)
        {
            gameObject.AddComponent<SphereCollider>();
        }
    }

    /// <summary>
    /// 获取gameObject mesh的边框大小
    /// </summary>
    /// <param name="gameObject"></param>
    /// <returns></returns>
    public static Vector3 GetMeshBoundSize(GameObject gameObject) {
        // Each axis takes the largest world-space bounds extent of any single renderer; the result
        // is not the union of all bounds. For example, renderers sized 2x1x1 and 1x3x1 give
        // (2,3,1). No active renderers gives Vector3.zero.
        Vector3 bound = Vector3.zero;
        SkinnedMeshRenderer[] skinnedMeshRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers) {
            // Skinned renderers without a mesh are skipped.
            if (skinnedMeshRenderer && skinnedMeshRenderer.sharedMesh) {
                Vector3 bondTemp = skinnedMeshRenderer.bounds.max - skinnedMeshRenderer.bounds.min;
                if (bondTemp.x > bound.x)
                    bound.x = bondTemp.x;
                if (bondTemp.y > bound.y)
                    bound.y = bondTemp.y;
                if (bondTemp.z > bound.z)
                    bound.z = bondTemp.z;
            }
        }
        MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in meshRenderers) {
            if (meshRenderer && meshRenderer) {
                Vector3 bondTemp = meshRenderer.bounds.max - meshRenderer.bounds.min;
                if (bondTemp.x > bound.x)
                    bound.x = bondTemp.x;
                if (bondTemp.y > bound.y)
                    bound.y = bondTemp.y;
                if (bondTemp.z > bound.z)
                    bound.z = bondTemp.z;
            }
        }
        return bound;
    }

    /// <summary>
    /// func is released right after its first call, so the wrapped function runs at most once. The
    /// delay and the call itself are handled by GameMain.IEStartCoroutine.
    /// </summary>
    public static void setStartCoroutine(LuaFunction func, object _param,float disappearTime)
    {
        GameMain.OnStartCoroutine _func = delegate(object _obj) {
            func.Call(_obj);
            func.Release();
        };
        GameMain.Instance.StartCoroutine(GameMain.Instance.IEStartCoroutine(_func, _param,disappearTime,null));
    }

    public static void setStartCoroutine(LuaFunction func, object _param, float disappearTime, LuaFunction callback)
    {
        GameMain.OnStartCoroutine _func = delegate(object _obj) {
            func.Call(_obj);
            func.Release();
        };

        GameMain.Instance.StartCoroutine(GameMain.Instance.IEStartCoroutine(_func, _param,disappearTime, callback));
    }

    //处理加载本地pakege文件
    public static void LoadPackageFileAsync(string path, LuaFunction func)
    {
        // A fresh PackageFile is passed into the loader coroutine together with func; the file is
        // loaded there, not here.
        PackageFile form = new PackageFile();
        GameMain.Instance.StartCoroutine(AssetBundleManager.LoadPackageFile(path,form,func));
    }

    //网络检测
    public static void httpRequest(string url, LuaFunction luaCallback,float time)
    {
        GameMain.Instance.StartCoroutine(getHttp(url,false,luaCallback,time));
    }

    public static void httpRequest(string url, bool needFireEvent,float time)
    {
        GameMain.Instance.StartCoroutine(getHttp(url, needFireEvent,null,time));
    }

    /// <summary>
    /// Waits time seconds when time is positive, then fetches url. The outcome is always stored
    /// under the "SERVER_ID" PlayerPrefs key.
    /// </summary>
    private static IEnumerator getHttp(string url, bool needFireEvent,LuaFunction luaCallback,float time)
    {
        if(time>0)
        {
            yield return new WaitForSeconds(time);
        }

        WWW www = new WWW(url);
        yield return www;

        // On failure "SERVER_ID" is set to "0" and the callback, if any, receives the error text.
        // No event is fired in this case.
        if (www.error != null)
        {
            PlayerPrefs.SetString("SERVER_ID", "0");
            if (luaCallback != null)
                luaCallback.Call(www.error);
        }
        else
        {
            // When the bytes pass AssetFileManager.IsPIPLZ they are LZMA-decompressed and read as
            // UTF-8 before storing. Otherwise the raw response text is stored.
            if(AssetFileManager.IsPIPLZ(www.bytes))
            {
                byte[] dataUncompressed = LZMA.Decompress(www.bytes);
                string str = Encoding.UTF8.GetString(dataUncompressed);
                PlayerPrefs.SetString("SERVER_ID", str);
            }
            else
            {
                PlayerPrefs.SetString("SERVER_ID",www.text);
            }
            if(needFireEvent)
                LuaScriptMgr.SendEventToLua((int)FarmLuaEventType.HttpRequest);
            // On success the callback is called with no arguments, after the event when both are
            // requested.
            if(luaCallback!=null)
                luaCallback.Call();
        }
        // Disposing the WWW frees its native request and buffers once the response has been read.
        www.Dispose();
    }

    /// <summary>
    /// 1 through 5 map to Automatic, Center, Justified, Left and Right. Any other value falls back
    /// to Automatic, and a null label is ignored.
    /// </summary>
    public static void SetLabelAlignment(UILabel label, int alignment)
    {
        if (label == null)
            return;
        switch (alignment)
        {
            case 1:
                label.alignment = NGUIText.Alignment.Automatic;
                break;
            case 2:
                label.alignment = NGUIText.Alignment.Center;
                break;
            case 3:
                label.alignment = NGUIText.Alignment.Justified;
                break;
            case 4:
                label.alignment = NGUIText.Alignment.Left;
                break;
            case 5:
                label.alignment = NGUIText.Alignment.Right;
                break;
            default:
                label.alignment = NGUIText.Alignment.Automatic;
                break;
        }
    }

    public static long genLong(int high,int low)
    {
        // high fills the upper 32 bits of the result.
        long val = ((long)high) << 32;
        // The uint cast stops low from sign-extending. For example, high=1 and low=-1 gives
        // 0x1_FFFFFFFF = 8589934591, whereas ORing a sign-extended -1 would set every bit.
        val |= (uint)low;
       
        return val;
    }

    public static void SetTweenStyle(UITweener tween, int style)
    {
        if (tween == null)
        {
            Debugger.LogError("setTweenStyle tween is null");
            return;
        }
        // 1 maps to Once, 2 to Loop and 3 to PingPong; anything else falls back to Once.
        switch(style)
        {
            case 1:
                tween.style = UITweener.Style.Once;
                break;
            case 2:
                tween.style = UITweener.Style.Loop;
                break;
            case 3:
                tween.style = UITweener.Style.PingPong;
                break;
            default:
                tween.style = UITweener.Style.Once;
                break;
        }
    }

    public static void SetAnimationCurve(UITweener tween, string arrStr)
    {
        // Expects underscore-separated integers in groups of four: time, value, in tangent, out
        // tangent. For example, "0_0_0_0_1_1_0_0" gives two keys.
        string[] arr = arrStr.Split(new char[] { '_' });
        List<Keyframe> keyframes = new List<Keyframe>();
        // The bound m < Length-3 drops a trailing group with fewer than four numbers. For example,
        // with 9 parts only m=0 and m=4 run. An empty string yields a curve with no keys.
        for (int m = 0; m < arr.Length - 3; m += 4)
        {
            // Values are parsed with int.Parse, so fractional or non-numeric parts throw
            // FormatException and the tween is left unchanged.
            Keyframe frame = new Keyframe(int.Parse(arr[m]), int.Parse(arr[m + 1]), int.Parse(arr[m + 2]), int.Parse(arr[m + 3]));
            keyframes.Add(frame);
        }
        AnimationCurve curve = new AnimationCurve(keyframes.ToArray());
        tween.animationCurve = curve;
    }

    #region android platform

    /// <summary>
    /// The Android bridge calls in this region catch any exception from the Java call, log it as a
    /// warning and carry on, so callers get no error signal.
    /// </summary>
    public static void InvokeCmd(string cmd, string paramsstr)
    {
        try
        {
            Debuger.LogFormat("InvokeCmd cmd:{0} called",cmd);
            AndroidJavaClass jc = new AndroidJavaClass("com.android.android2unity.UnityAndroidPartnerLib");
            jc.CallStatic("InvokeCmd",cmd,paramsstr);
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
    }

    /// <summary>
    /// step is forwarded to FileManager.finishUserActionOneStep with no info string; serverNotice2
    /// passes one.
    /// </summary>
    public static void serverNotice(int step)
    {
        FileManager.finishUserActionOneStep(step, null);

    }

    public static void serverNotice2(int step, string info)
    {
        FileManager.finishUserActionOneStep(step,info);

    }

    public static void addLocalNotification(string date, string messageContent, int tag)
    {
        try
        {
            Debuger.LogFormat("addLocalNotification date:{0} messageContent:{1} tag:{2}", date,messageContent,tag);
            AndroidJavaClass jc = new AndroidJavaClass("LocalNotification");
            jc.CallStatic("addLocalNotification", date, messageContent, tag);
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
    }

    public static void addLocalNotification(string date, string messageContent, int tag,int intervalForDay)
    {
        try
        {
            Debuger.LogFormat("addLocalNotification date:{0} messageContent:{1} tag:{2} intervalForDay:{3}", date, messageContent, tag,intervalForDay);
            AndroidJavaClass jc = new AndroidJavaClass("LocalNotification");
            jc.CallStatic("addLocalNotification", date, messageContent, tag,intervalForDay);
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
    }

    public static void removeLocalNotification(int tag)
    {
        try
        {
            Debuger.LogFormat("removeLocalNotification tag:{0}", tag);
            AndroidJavaClass jc = new AndroidJavaClass("LocalNotification");
            jc.CallStatic("removeLocalNotification", tag);
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
    }

    public static void removeAllLocalNotification()
    {
        try
        {
            Debuger.Log("removeAllLocalNotification tag");
            AndroidJavaClass jc = new AndroidJavaClass("LocalNotification");
            jc.CallStatic("removeAllLocalNotification");
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
    }

    #endregion

    /// <summary>
    /// Sets go first and then each child, depth first. Every descendant receives active explicitly,
    /// not only the top object.
    /// </summary>
    public static void SetActiveRecursively(GameObject go, bool active)
    {
        go.SetActive(active);
       
        Transform tran = go.transform;
        int count = tran.childCount;
        for (int i = 0; i < count; i++)
        {
            SetActiveRecursively(tran.GetChild(i).gameObject, active);
        }
    }

    public static Transform GetSkinnedMeshRendererRootBoneTran(GameObject go)
    {
        // Takes the first SkinnedMeshRenderer found under go, including go itself. Finding none
        // leaves smr null and the access throws.
        SkinnedMeshRenderer smr = go.GetComponentInChildren<SkinnedMeshRenderer>();
        return smr.rootBone;
    }

    public static void Print(string msg)
    {
        Debug.Log(msg);
    }

    public static void printObjectTranslator()
    {
        LuaScriptMgr.Instance.printObjectTranslator();
    }



    /// <summary>
    /// True only for local-area reachability. Carrier data and no connection both report false.
    /// </summary>
    public static bool IsWifi
    {
        get{
            return Application.internetReachability==NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    /// <summary>
    /// Returns -1 for no network, 0 for local area and 1 for carrier data.
    /// </summary>
    public static int getNetType()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return -1;
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            return 0;
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            return 1;
        return -1;
    }

    /// <summary>
    /// When the Java call fails, levelCount is returned unchanged as the fallback level.
    /// </summary>
    public static int getWifiSignalStrength(int levelCount)
    {
        int level = levelCount;
        try
        {
            AndroidJavaClass cMainActivity = new AndroidJavaClass("com.pip.Platform");
            level = cMainActivity.CallStatic<int>("getWifiSignalStrength", new System.Object[] { levelCount });
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        return level;
    }

    /// <summary>
    /// If the native call fails, 100 is returned; the memory getters below return 0 on failure
    /// instead.
    /// </summary>
    public static int getBatteryLevel()
    {
        int level = 100;
        try
        {
            AndroidJavaClass cMainActivity = new AndroidJavaClass("com.pip.Platform");
            level = cMainActivity.CallStatic<int>("getBatteryLevel", new System.Object[] { });
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        return level;
    }

    public static int getAvailMemory() {
        int size = 0;
        try
        {
            AndroidJavaClass cMainActivity = new AndroidJavaClass("com.pip.Platform");
            size = cMainActivity.CallStatic<int>("getAvailMemory", new System.Object[] { });
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        return size;
    }

    public static int getTotalMemory() {
        int size = 0;
        try
        {
            AndroidJavaClass cMainActivity = new AndroidJavaClass("com.pip.Platform");
            size = cMainActivity.CallStatic<int>("getTotalMemory", new System.Object[] { });
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        return size;
    }

    /// <summary>
    /// #设置登陆界面  从静态变成动态
    /// </summary>
    /// <param name="func"></param>
    /// <param name="_obj"></param>
    static IEnumerator showFengmian(LuaFunction func, object _obj)
    {
        Texture2D tex = null;
        if (GameConfig.LocalMode)
        {
            // Local mode reads the texture straight from a file and skips every bundle step.
            tex = ResourceManager.loadTexture2DFromFile("LoginJPG");
        }
        else {
            string sName="JPG/LoginJPG";
            yield return AssetBundleManager.LoadAssetBundle(sName);            
            AssetBundle ab = AssetBundleManager.GetLoadedAssetBundle(sName);
            // If the bundle did not load, the same bundle is read synchronously from a local file
            // and opened from memory.
            if (ab == null)
            {
                byte[] data = AssetFileManager.LoadFileSync("LoginJPG.unz");
                ab = AssetBundle.LoadFromMemory(data);
            }
            UnityEngine.Object[] assets = ab.LoadAllAssets();
            tex = new Texture2D (2, 2);                    
            // The bundle's first asset is treated as a TextAsset holding encoded image bytes,
            // which LoadImage decodes.
            tex.LoadImage((assets[0] as TextAsset).bytes);
            // The texture already holds its own decoded copy, so unloading the bundle and its
            // loaded objects is done only after LoadImage.
            AssetBundleManager.UnloadAssetBundle(sName, true);
        }
        func.Call(tex);
        func.Release();
    }

    public static void SetLoginTexture(LuaFunction func, object _param)
    {
        GameMain.Instance.StartCoroutine(showFengmian(func,_param));
    }

    /// <summary>
    /// #从cache读取图像
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public static Texture2D getImageFromCache(string filename)
    {
        Texture2D tex2d = null;
        byte[] data = ResourceManager.ReadFileFromCachePath(filename);
        if (data != null)
        {
            tex2d = new Texture2D(2, 2);//texture的size会在LoadImage的时候重新设置，不会照初始化设置的size
            bool bLoad = tex2d.LoadImage(data);
            if (bLoad)
            {
                return tex2d;
            }
            GameObject.Destroy(tex2d);
        }

        return null;
    }
    /// <summary>
    /// #从url上面去网络上面加载图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="func"></param>
    public static void getImageFromUrl(string url, LuaFunction func, object param, bool needSaveToCache, string filename)
    {
        GameMain.Instance.StartCoroutine(getImageFromUrlEnum(url, func, param, needSaveToCache, filename));
    }

    static IEnumerator getImageFromUrlEnum(string url, LuaFunction func, object param, bool needSaveToCache, string filename)
    {
        // The WWW is yielded until the download completes.
        WWW w = new WWW(url);
        yield return w;
        Texture2D tex2d = null;
        // On a network error func is not called at all; the failure is only logged.
        if (w.error != null)
        {
            Debuger.LogError("httpGet error:" + url + " error=" + w.error);
        }
        else
        {
            byte[] data = w.bytes;
            tex2d = new Texture2D(2, 2);
            bool bLoad = tex2d.LoadImage(data);
            if (bLoad)
            {
                // The file is cached only after the data decodes successfully, so bad data is
                // never written to the cache.
                if (needSaveToCache)
                {
                    ResourceManager.SaveFileToCachePath(filename, data);
                }
                // param is passed back to func alongside the texture.
                func.Call(tex2d, param);
            }
            else
            {
                GameObject.Destroy(tex2d);
                Debuger.Log("image format error");
            }
        }

        w.Dispose();
    }


    /// <summary>
    /// iOS/Android不一样
    /// </summary>
    /// <returns>The storge path.</returns>
    public static string getStorgePath()
    {
        string path = Application.persistentDataPath;
        try
        {
            // On success the path comes from the Java side; on any failure the persistentDataPath
            // read above is returned.
            AndroidJavaClass cMainActivity = new AndroidJavaClass("com.pip.Platform");
            path = cMainActivity.CallStatic<string>("getStorgePath", new System.Object[] { });
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        return path;
    }

    /// <summary>
    /// 返回时区
    /// </summary>
    /// <returns></returns>
    public static int getTimeZoneOffset()
    {
        // Only the whole-hour part of the offset is kept. For example, +5:30 returns 5 and -3:30
        // returns -3.
        int offset = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).Hours;
        return offset;
    }
}
