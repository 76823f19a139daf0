/*
 * Binds a GameObject to a Lua script. Awake builds a parameter array and passes it to the Lua
 * awake hook, keeping the returned object id and type name in luaArgs. Start, OnEnable, OnPress,
 * OnDisable and OnDestroy pass luaArgs to the matching Lua hooks when a script is set and the hook
 * exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using System;

public class LuaComponent : MonoBehaviour {

	[HideInInspector]
    public string luaScriptName = string.Empty;
	public string luaTag = string.Empty;
	public static string PreLuaScript;
	public string luaScript;
	public UnityEngine.Object[] luaGoParams = new UnityEngine.Object[0];
	public MonoBehaviour[] monoBehaviours = new MonoBehaviour[0];
	[HideInInspector]
	public double luaComponentObject;
	[HideInInspector]
	public string luaFullTypeName;
	[HideInInspector]
	public bool awakeDone;
	[HideInInspector]
	protected object[] luaArgs = new object[0];

	public bool isAlert = false;//多次点击
    private bool isDestroy = false;
    private int openCount = 0;
	public virtual void Awake()
	{
        if (awakeDone)//之前已经调用了awake，现在框架重复使用此brower，就不做awake了
        {
            return;
        }
        awakeDone = true;
        isDestroy = false;
		this.openCount++;
		// Inactive children are included, and only OpenUI or None tweens are left enabled.
		UITweener[] tweens = this.GetComponentsInChildren<UITweener>(true);
		for (int i = 0; i < tweens.Length; i++)
		{
			if (tweens[i].uiEffect != UITweener.UIEffect.OpenUI && tweens[i].uiEffect != UITweener.UIEffect.None)
			{
				tweens[i].enabled = false;
			}
		}
		// With no script assigned, the static PreLuaScript is taken and cleared, so it applies to
		// one component only.
		if (string.IsNullOrEmpty (this.luaScript))
		{
			this.luaScript = LuaComponent.PreLuaScript ?? string.Empty;
			LuaComponent.PreLuaScript = null;
		}
		if (this.luaScript.Length > 0)
		{

			// Keeps the segment after the last '/', e.g. "ui/login/LoginUI" gives "LoginUI"; a
			// path without '/' is used whole.
			string[] szs = this.luaScript.Split(new char[] {'/'});
			if (szs.Length > 1)
			{
				luaScriptName = szs[szs.Length -1];
			}
			else
			{
				luaScriptName = this.luaScript;
			}

			// Five fixed slots, then luaGoParams from index 5, then monoBehaviours. With 2 params
			// and 1 behaviour the length is 8 and the behaviour sits at index 7.
			object[] param = new object[this.luaGoParams.Length + this.monoBehaviours.Length + 5];
			param[0] = this.luaScript;
			param[1] = this.luaTag;
			param[2] = this.gameObject;
			param[3] = this.luaGoParams.Length;
			param[4] = this.isAlert;
			Array.Copy(this.luaGoParams, 0, param, 5, this.luaGoParams.Length);
			Array.Copy(this.monoBehaviours, 0, param, this.luaGoParams.Length + 5, this.monoBehaviours.Length);
			// openCount rises only past the awakeDone guard, so it equals 1 on the first pass. The
			// third luaArgs slot starts false and is overwritten by OnPress.
			if (LuaScriptMgr.LuaComponentAwake != null && openCount == 1)
			{
				object[] res = LuaScriptMgr.LuaComponentAwake.Call(param);
				this.luaComponentObject = (double)res[0];
				this.luaFullTypeName = (string)res[1];
			    this.luaArgs = new object[] {
                this.luaScript,
                this.luaComponentObject,
                false
                };
			}
		}
		if (this.luaArgs == null)
		{
			Debuger.LogError("luaArgs == null, name=" + this.gameObject.name);
		}
	}

	public void Start()
	{
        if (this.luaScript.Length > 0 && LuaScriptMgr.LuaComponentStart != null)
        {
            LuaScriptMgr.LuaComponentStart.Call(this.luaArgs);
        }
	}

	/// <summary>
	/// Waits one frame and then calls Start again.
	/// </summary>
	public IEnumerator RecycleStart()
	{
        yield return 0;
        Start();//和gameStart一样 多等一帧
	}

	private void OnEnable()
	{
        if (this.luaScript.Length > 0 && LuaScriptMgr.LuaComponentOnEnable != null)
            LuaScriptMgr.LuaComponentOnEnable.Call(this.luaArgs);
	}

	void OnPress(bool isPressed)
	{
		if (this.luaScript.Length > 0 && LuaScriptMgr.LuaComponentOnPressed != null)
		{
			// Skips while luaArgs is still the empty default, i.e. when no Lua object was created.
			if (this.luaArgs.Length > 1)
			{
				this.luaArgs[2] = isPressed;
				LuaScriptMgr.LuaComponentOnPressed.Call(this.luaArgs);
			}
		}
	}

	public void OnDisable()
	{
        if (this.luaScript.Length > 0 && LuaScriptMgr.LuaComponentOnDisable != null && !LuaScriptMgr.LuaComponentOnDisable.isDisposed())
        {
            LuaScriptMgr.LuaComponentOnDisable.Call(this.luaArgs);
        }
	}

	public void OnDestroy()
	{
        // The isDestroy flag makes the Lua destroy hook run at most once, and its exceptions are
        // logged rather than thrown.
        if (isDestroy)
        {
            return; 
        }
        isDestroy = true;
        if (this.luaScript.Length > 0 && LuaScriptMgr.LuaComponentOnDestroy != null && !LuaScriptMgr.LuaComponentOnDestroy.isDisposed())
        {
            try
            {
                LuaScriptMgr.LuaComponentOnDestroy.Call(this.luaArgs);
            }
            catch (Exception e)
            {
                Debuger.LogError(e);
            }
        }
    }
}
