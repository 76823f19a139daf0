/*
 * Exposes the static AssetBundleManager API to Lua scripts. Register builds a table of
 * script-visible names bound to callbacks and a table of property getter and setter pairs, then
 * hands both to LuaScriptMgr.RegisterLib under the global name AssetBundleManager. Each callback
 * reads its arguments from the Lua stack by position, starting at slot 1, and forwards them to the
 * matching static member. It then pushes any result and returns how many values it pushed. Calls
 * that produce an IEnumerator push it back without stepping it. The properties read and write
 * static fields, so scripts and C# callers all see the same values.
 */
using System;
using System.Collections;
using LuaInterface;

public class AssetBundleManagerWrap
{
	/// <summary>
	/// Cached once and pushed by GetClassType, so every call returns the same Type object.
	/// </summary>
	static Type classType = typeof(AssetBundleManager);

	public static void Register(IntPtr L)
	{
        // The string is the name scripts use and need not match the C# method; for example,
        // scripts call New and reach _CreateAssetBundleManager.
        LuaMethod[] regs = new LuaMethod[]
        {            
			new LuaMethod("InitAsync", InitAsync),
			new LuaMethod("clearAll", clearAll),
			new LuaMethod("Init", Init),
			new LuaMethod("GetLuaPath", GetLuaPath),
            new LuaMethod("ExtractLuaScriptsImpl", ExtractLuaScriptsImpl),
            new LuaMethod("LoadAssetBundle", LoadAssetBundle),
            new LuaMethod("LoadAssetBundleSync", LoadAssetBundleSync),
            new LuaMethod("GetLoadedAssetBundle", GetLoadedAssetBundle),
            new LuaMethod("UnloadAssetBundle", UnloadAssetBundle),
            new LuaMethod("UnloadAllAssetBundles", UnloadAllAssetBundles),
            new LuaMethod("LoadScene", LoadScene),
            new LuaMethod("IsResourceExists", IsResourceExists),
            new LuaMethod("LoadGameObject", LoadGameObject),
            new LuaMethod("LoadGameObjectSync", LoadGameObjectSync),
            new LuaMethod("PreloadGameObject", PreloadGameObject),
            new LuaMethod("IsGameObjectPreloaded", IsGameObjectPreloaded),
            new LuaMethod("IsGameObjectPreloading", IsGameObjectPreloading),
            new LuaMethod("ClearPreloadedGameObjects", ClearPreloadedGameObjects),
            new LuaMethod("GetPreloadingCount", GetPreloadingCount),
            new LuaMethod("GetPreloadedCount", GetPreloadedCount),
            new LuaMethod("ContainsCachedTexture", ContainsCachedTexture),
            new LuaMethod("LoadCachedTexture", LoadCachedTexture),
            new LuaMethod("OnFileUpdated", OnFileUpdated),
            new LuaMethod("LoadPackageFile", LoadPackageFile),
			new LuaMethod("New", _CreateAssetBundleManager),
			new LuaMethod("GetClassType", GetClassType),
		};

        // Every entry here supplies both a getter and a setter, so scripts can assign all six
        // properties as well as read them.
        LuaField[] fields = new LuaField[]
        {
			new LuaField("ready", get_ready, set_ready),
			new LuaField("loadError", get_loadError, set_loadError),
			new LuaField("forceSyncLoad", get_forceSyncLoad, set_forceSyncLoad),
			new LuaField("localResources", get_localResources, set_localResources),
			new LuaField("loadingScene", get_loadingScene, set_loadingScene),
			new LuaField("asyncOpt", get_asyncOpt, set_asyncOpt),
		};

		// Both tables are handed over in this single call with object as the base type, so a
		// callback left out of regs or fields cannot be reached from Lua.
		LuaScriptMgr.RegisterLib(L, "AssetBundleManager", typeof(AssetBundleManager), regs, fields, typeof(object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAssetBundleManager(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack. New accepts only zero:
		// AssetBundleManager.New() builds an instance, while AssetBundleManager.New(1) takes the
		// error branch.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			AssetBundleManager obj = new AssetBundleManager();
			LuaScriptMgr.PushObject(L, obj);
			// Returning 1 tells Lua that exactly one value, the new instance, was pushed.
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: AssetBundleManager.New");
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
	static int get_ready(IntPtr L)
	{
		// Getters take no arguments and report one value. The static field is read at call time,
		// so the value reflects the latest assignment made from either C# or Lua.
		LuaScriptMgr.Push(L, AssetBundleManager.ready);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_loadError(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleManager.loadError);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_forceSyncLoad(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleManager.forceSyncLoad);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_localResources(IntPtr L)
	{
		// localResources and asyncOpt are reference types and go through PushObject, while the
		// bool fields use Push.
		LuaScriptMgr.PushObject(L, AssetBundleManager.localResources);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_loadingScene(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleManager.loadingScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_asyncOpt(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, AssetBundleManager.asyncOpt);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ready(IntPtr L)
	{
		// Setters read the new value from slot 3, where a Lua assignment places it after the table
		// and the key. They push nothing and return 0.
		AssetBundleManager.ready = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_loadError(IntPtr L)
	{
		AssetBundleManager.loadError = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_forceSyncLoad(IntPtr L)
	{
		AssetBundleManager.forceSyncLoad = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_localResources(IntPtr L)
	{
		// The value from slot 3 is fetched as a Hashtable and cast. It replaces the shared static
		// table for every caller, not just for the script that assigned it.
		AssetBundleManager.localResources = (System.Collections.Hashtable)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Hashtable));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_loadingScene(IntPtr L)
	{
		AssetBundleManager.loadingScene = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_asyncOpt(IntPtr L)
	{
		// The value is fetched as an AsyncOperation and cast before it replaces the shared static
		// field.
		AssetBundleManager.asyncOpt = (UnityEngine.AsyncOperation)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.AsyncOperation));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int InitAsync(IntPtr L)
    {
		// The count check comes before the static call, so a call with extra arguments is rejected
		// before any manager work.
		LuaScriptMgr.CheckArgsCount(L, 0);
        AssetBundleManager.InitAsync();
        return 0;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int clearAll(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        AssetBundleManager.clearAll();
        return 0;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Init(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        // The IEnumerator from Init is pushed as is. This wrapper never calls MoveNext on it, so
        // advancing it is up to whatever receives it in Lua.
        IEnumerator o = AssetBundleManager.Init();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetLuaPath(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        string str = AssetBundleManager.GetLuaPath();
        LuaScriptMgr.Push(L, str);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ExtractLuaScriptsImpl(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        IEnumerator o = AssetBundleManager.ExtractLuaScriptsImpl();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int LoadAssetBundle(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 1);
        string assetBundleName = LuaScriptMgr.GetLuaString(L, 1);
        // The bundle name from slot 1 is the only input. The load is represented by the enumerator
        // pushed below, not by a loaded bundle.
        IEnumerator o = AssetBundleManager.LoadAssetBundle(assetBundleName);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int LoadAssetBundleSync(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 1);
        string assetBundleName = LuaScriptMgr.GetLuaString(L, 1);
        // Unlike LoadAssetBundle, this form pushes nothing and returns 0, so the Lua call yields
        // no value.
        AssetBundleManager.LoadAssetBundleSync(assetBundleName);
        return 0;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetLoadedAssetBundle(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 1);
        string assetBundleName = LuaScriptMgr.GetLuaString(L, 1);
        // Pushes whatever the manager reports for the name. This wrapper does no loading of its
        // own, so pair it with LoadAssetBundle or LoadAssetBundleSync.
        UnityEngine.AssetBundle o = AssetBundleManager.GetLoadedAssetBundle(assetBundleName);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int UnloadAssetBundle(IntPtr L)
    {
		// Both arguments are required; the flag in argument 2 is passed straight through, so a
		// script chooses whether the bundle's dependencies are released as well.
		LuaScriptMgr.CheckArgsCount(L, 2);
        string assetBundleName = LuaScriptMgr.GetLuaString(L, 1);
        bool unloadDepends = LuaScriptMgr.GetBoolean(L, 2);
        // The name and flag go to the manager unchanged, and nothing is pushed back.
        AssetBundleManager.UnloadAssetBundle(assetBundleName, unloadDepends);
        return 0;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int UnloadAllAssetBundles(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        AssetBundleManager.UnloadAllAssetBundles();
        return 0;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int LoadScene(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 1);
        string sceneName = LuaScriptMgr.GetLuaString(L, 1);
        // The scene name from slot 1 is forwarded, and the enumerator is handed back like the
        // other async loads.
        IEnumerator o = AssetBundleManager.LoadScene(sceneName);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int IsResourceExists(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 1);
        string resPath = LuaScriptMgr.GetLuaString(L, 1);
        // The answer comes back to Lua as a boolean.
        bool o = AssetBundleManager.IsResourceExists(resPath);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int LoadGameObject(IntPtr L)
    {
		// Argument order is fixed: path, type, result array, auto-unload flag; with any other count
		// the call fails before anything is read.
		LuaScriptMgr.CheckArgsCount(L, 4);
        string resPath = LuaScriptMgr.GetLuaString(L, 1);
        Type type = LuaScriptMgr.GetTypeObject(L, 2);
        // The result array arrives as a script array converted to UnityEngine.Object[] before the
        // loader sees it.
        UnityEngine.Object[] result = LuaScriptMgr.GetArrayObject<UnityEngine.Object>(L, 3);
        bool autoUnloadBundle = LuaScriptMgr.GetBoolean(L, 4);
        // The array read from slot 3 goes to the loader alongside the path, type and flag, and the
        // enumerator comes back to Lua.
        IEnumerator o = AssetBundleManager.LoadGameObject(resPath, type, result, autoUnloadBundle);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int LoadGameObjectSync(IntPtr L)
    {
		// Unlike LoadGameObject this form takes no result array and returns the object
		// straight away instead of an enumerator.
		LuaScriptMgr.CheckArgsCount(L, 3);
        string resPath = LuaScriptMgr.GetLuaString(L, 1);
        Type type = LuaScriptMgr.GetTypeObject(L, 2);
        bool autoUnloadBundle = LuaScriptMgr.GetBoolean(L, 3);
        UnityEngine.Object o = AssetBundleManager.LoadGameObjectSync(resPath, type, autoUnloadBundle);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int PreloadGameObject(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 3);
        string resPath = LuaScriptMgr.GetLuaString(L, 1);
        Type type = LuaScriptMgr.GetTypeObject(L, 2);
        bool autoUnloadBundle = LuaScriptMgr.GetBoolean(L, 3);
        // Preloading reports nothing back to Lua. Its progress is queried through
        // IsGameObjectPreloaded, IsGameObjectPreloading and the two count calls below.
        AssetBundleManager.PreloadGameObject(resPath, type, autoUnloadBundle);
        return 0;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int IsGameObjectPreloaded(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 1);
        string resPath = LuaScriptMgr.GetLuaString(L, 1);
        // Each of the two preload queries is a separate call on the manager for the same path
        // string.
        bool o = AssetBundleManager.IsGameObjectPreloaded(resPath);
        LuaScriptMgr.Push(L, o);
        return 1;
    }
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int IsGameObjectPreloading(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 1);
        string resPath = LuaScriptMgr.GetLuaString(L, 1);
        bool o = AssetBundleManager.IsGameObjectPreloading(resPath);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ClearPreloadedGameObjects(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        // Takes no arguments and pushes nothing.
        AssetBundleManager.ClearPreloadedGameObjects();
        return 0;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetPreloadingCount(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        // The count is pushed as a Lua number. GetPreloadedCount below is a separate read, so the
        // two values come from two distinct calls.
        int n = AssetBundleManager.GetPreloadingCount();
        LuaScriptMgr.Push(L, n);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetPreloadedCount(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 0);
        int n = AssetBundleManager.GetPreloadedCount();
        LuaScriptMgr.Push(L, n);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ContainsCachedTexture(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 1);
        string path = LuaScriptMgr.GetLuaString(L, 1);
        // Takes only the path, while LoadCachedTexture below needs a GameObject in slot 1 and the
        // path in slot 2.
        bool o = AssetBundleManager.ContainsCachedTexture(path);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int LoadCachedTexture(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 2);
        // Slot 1 must convert to a GameObject, and the texture path is in slot 2, the reverse of
        // where ContainsCachedTexture reads its path.
        UnityEngine.GameObject go = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
        string path = LuaScriptMgr.GetLuaString(L, 2);
        AssetBundleManager.LoadCachedTexture(go, path);
        return 0;
    }
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnFileUpdated(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 1);
        string filename = LuaScriptMgr.GetLuaString(L, 1);
        IEnumerator o = AssetBundleManager.OnFileUpdated(filename);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int LoadPackageFile(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 3);
        string packageFileName = LuaScriptMgr.GetLuaString(L, 1);
        // The PackageFile object comes from slot 2 and the Lua function from slot 3. Both go to
        // the manager with the package name, and only the enumerator is returned to Lua.
        PackageFile file = (PackageFile)LuaScriptMgr.GetNetObject(L, 2, typeof(PackageFile));
        LuaInterface.LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
        IEnumerator o = AssetBundleManager.LoadPackageFile(packageFileName, file, func);
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
