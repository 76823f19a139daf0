/*
 * Exposes the static AssetBundleUpdator API to Lua under the global name AssetBundleUpdator, with
 * the same pattern as the bundle manager binding. Register lists script names bound to callbacks,
 * plus two static properties. Each callback reads positional arguments, calls the static member
 * and reports how many values it pushed. Three operations come in pairs: CheckUpdate, DoDownload
 * and DoApplyChanges hand back an IEnumerator for the caller to advance, while their Async forms
 * return nothing to Lua. The counters and sizes come back as Lua numbers converted from int.
 */
using System;
using System.Collections;
using LuaInterface;

public class AssetBundleUpdatorWrap
{
	/// <summary>
	/// Cached once and pushed by GetClassType on every call.
	/// </summary>
	static Type classType = typeof(AssetBundleUpdator);

	public static void Register(IntPtr L)
	{
        LuaMethod[] regs = new LuaMethod[]
        {            
			new LuaMethod("SaveVersions", SaveVersions),
			new LuaMethod("DownloadRemoteAssetBundle", DownloadRemoteAssetBundle),
			new LuaMethod("CheckUpdate", CheckUpdate),
			new LuaMethod("CheckUpdateAsync", CheckUpdateAsync),
			new LuaMethod("getUpdateCount", getUpdateCount),
			new LuaMethod("getUpdateTotalSize", getUpdateTotalSize),
			new LuaMethod("getUpdateFinishSize", getUpdateFinishSize),
			new LuaMethod("DoDownload", DoDownload),
			new LuaMethod("DoDownloadAsync", DoDownloadAsync),
			new LuaMethod("DoApplyChanges", DoApplyChanges),
			new LuaMethod("DoApplyChangesAsync", DoApplyChangesAsync),
			new LuaMethod("getPendingChanges", getPendingChanges),
			new LuaMethod("getTotalChanges", getTotalChanges),
			new LuaMethod("New", _CreateAssetBundleUpdator),
			new LuaMethod("GetClassType", GetClassType),
		};

        // Both properties map to static fields, so a value assigned from Lua is seen by every
        // other caller.
        LuaField[] fields = new LuaField[]
        {
			new LuaField("updateStatus", get_updateStatus, set_updateStatus),
			new LuaField("updateErrorMessage", get_updateErrorMessage, set_updateErrorMessage),
		};

		LuaScriptMgr.RegisterLib(L, "AssetBundleUpdator", typeof(AssetBundleUpdator), regs, fields, typeof(object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAssetBundleUpdator(IntPtr L)
	{
		// New accepts only zero arguments. Any value on the stack takes the error branch instead
		// of building an instance.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			AssetBundleUpdator obj = new AssetBundleUpdator();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: AssetBundleUpdator.New");
			return 0;
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_updateStatus(IntPtr L)
	{
		// The int status is pushed as a Lua number.
		LuaScriptMgr.Push(L, AssetBundleUpdator.updateStatus);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_updateErrorMessage(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleUpdator.updateErrorMessage);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_updateStatus(IntPtr L)
	{
		// Lua numbers arrive as floating point, so the cast truncates toward zero: assigning 2.9
		// stores 2, and assigning -1.5 stores -1.
		AssetBundleUpdator.updateStatus = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_updateErrorMessage(IntPtr L)
	{
		// Like the other setter, this reads the value from slot 3 and pushes nothing.
		AssetBundleUpdator.updateErrorMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SaveVersions(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
        AssetBundleUpdator.SaveVersions();
        return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DownloadRemoteAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
        string name = LuaScriptMgr.GetLuaString(L, 1);
        // Slot 2 is converted to object[] and passed with the name. Lua receives the enumerator,
        // not any downloaded data.
        object[] output = LuaScriptMgr.GetArrayObject<object>(L, 2);
        IEnumerator o = AssetBundleUpdator.DownloadRemoteAssetBundle(name, output);
        LuaScriptMgr.Push(L, o);
        return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CheckUpdate(IntPtr L)
	{
		// Takes three strings in order: url, projectName and model; any other count raises a Lua
		// error.
		LuaScriptMgr.CheckArgsCount(L, 3);
        string url = LuaScriptMgr.GetLuaString(L, 1);
        string projectName = LuaScriptMgr.GetLuaString(L, 2);
        string model = LuaScriptMgr.GetLuaString(L, 3);
        IEnumerator o = AssetBundleUpdator.CheckUpdate(url, projectName, model);
        LuaScriptMgr.Push(L, o);
        return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CheckUpdateAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
        string url = LuaScriptMgr.GetLuaString(L, 1);
        string projectName = LuaScriptMgr.GetLuaString(L, 2);
        string model = LuaScriptMgr.GetLuaString(L, 3);
        // Takes the same three strings as CheckUpdate but returns 0, so the Lua side gets no value
        // from this call.
        AssetBundleUpdator.CheckUpdateAsync(url, projectName, model);
        return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getUpdateCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
        // The three getters each make a separate static call, so a count and a size read one after
        // another come from distinct moments.
        int n = AssetBundleUpdator.getUpdateCount();
        LuaScriptMgr.Push(L, n);
        return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getUpdateTotalSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
        int n = AssetBundleUpdator.getUpdateTotalSize();
        LuaScriptMgr.Push(L, n);
        return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getUpdateFinishSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
        int n = AssetBundleUpdator.getUpdateFinishSize();
        LuaScriptMgr.Push(L, n);
        return 1;
	}

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int DoDownload(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        // The enumerator is pushed without being stepped. The Async form below pushes nothing.
        IEnumerator o = AssetBundleUpdator.DoDownload();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int DoDownloadAsync(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        AssetBundleUpdator.DoDownloadAsync();
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int DoApplyChanges(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        // Like DoDownload, this hands back an enumerator unstepped. DoApplyChangesAsync is the
        // form with no return value.
        IEnumerator o = AssetBundleUpdator.DoApplyChanges();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int DoApplyChangesAsync(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        AssetBundleUpdator.DoApplyChangesAsync();
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int getPendingChanges(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        // getPendingChanges and getTotalChanges are separate reads, each pushed as a Lua number.
        int n = AssetBundleUpdator.getPendingChanges();
        LuaScriptMgr.Push(L, n);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int getTotalChanges(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        int n = AssetBundleUpdator.getTotalChanges();
        LuaScriptMgr.Push(L, n);
        return 1;
    }
}
