/*
 * Exposes AssetFileManager's static methods and static fields to Lua through LuaInterface.
 * Register builds the Lua-side names with their callbacks and getter/setter pairs, then hands them
 * to LuaScriptMgr.RegisterLib under "AssetFileManager". Each callback reads its arguments from the
 * Lua stack by position and calls the matching static member. It pushes any results and returns
 * the number of values it pushed, which is how Lua learns how many results a call produced. Every
 * method callback except New and GetClassType first checks the exact argument count.
 */
using System;
using System.Collections;
using LuaInterface;
using UnityEngine;

public class AssetFileManagerWrap
{
	/// <summary>
	/// Cached once so GetClassType can push the Type without calling typeof on each request.
	/// </summary>
	private static Type classType = typeof(AssetFileManager);

	public static void Register(IntPtr L)
	{
		// The string is the name Lua scripts call; "New" is the only entry whose Lua name differs
		// from its C# callback name.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("CheckGC", CheckGC),
			new LuaMethod("InitPathInfo", InitPathInfo),
			new LuaMethod("IsZipFile", IsZipFile),
			new LuaMethod("FindFile", FindFile),
			new LuaMethod("LoadDownloadFile", LoadDownloadFile),
			new LuaMethod("LoadFileAsync", LoadFileAsync),
			new LuaMethod("LoadFileSync", LoadFileSync),
			new LuaMethod("LoadVersions", LoadVersions),
			new LuaMethod("IsFileExists", IsFileExists),
			new LuaMethod("GetFileLength", GetFileLength),
			new LuaMethod("IsPIPLZ", IsPIPLZ),
			new LuaMethod("LoadSingleAssetBundle", LoadSingleAssetBundle),
			new LuaMethod("LoadSingleAssetBundleSync", LoadSingleAssetBundleSync),
			new LuaMethod("GetPlatformPath", GetPlatformPath),
			new LuaMethod("New", _CreateAssetFileManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Every entry targets a static field of AssetFileManager, so no instance is needed to read
		// or write them from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("loadError", get_loadError, set_loadError),
			new LuaField("builtinPath", get_builtinPath, set_builtinPath),
			new LuaField("downloadPath", get_downloadPath, set_downloadPath),
			new LuaField("versionsTable", get_versionsTable, set_versionsTable),
			new LuaField("storeUpdateTime", get_storeUpdateTime, set_storeUpdateTime),
		};

		LuaScriptMgr.RegisterLib(L, "AssetFileManager", typeof(AssetFileManager), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateAssetFileManager(IntPtr L)
	{
		// lua_gettop returns how many arguments the Lua caller passed.
		int count = LuaDLL.lua_gettop(L);

		// Only the zero-argument constructor is bridged; New(x) with any argument takes the error
		// branch.
		if (count == 0)
		{
			AssetFileManager obj = new AssetFileManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error, so the return 0 below is reached only if this call
			// returns.
			LuaDLL.luaL_error(L, "invalid arguments to method: AssetFileManager.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_loadError(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetFileManager.loadError);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_builtinPath(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetFileManager.builtinPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadPath(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetFileManager.downloadPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_versionsTable(IntPtr L)
	{
		// Unlike the other getters, this one uses PushObject, the same call New uses for its
		// AssetFileManager instance.
		LuaScriptMgr.PushObject(L, AssetFileManager.versionsTable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_storeUpdateTime(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetFileManager.storeUpdateTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_loadError(IntPtr L)
	{
		// Setters read the assigned value from stack index 3, past the two values before it, and
		// ignore indexes 1 and 2.
		AssetFileManager.loadError = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_builtinPath(IntPtr L)
	{
		AssetFileManager.builtinPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadPath(IntPtr L)
	{
		AssetFileManager.downloadPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_versionsTable(IntPtr L)
	{
		AssetFileManager.versionsTable = (System.Collections.Hashtable)LuaScriptMgr.GetNetObject(L, 3, typeof(Hashtable));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_storeUpdateTime(IntPtr L)
	{
		AssetFileManager.storeUpdateTime = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckGC(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Lua numbers arrive as doubles and the cast truncates toward zero, so 3.9 becomes 3 and
		// -3.9 becomes -3.
		int thisLen = (int)LuaScriptMgr.GetNumber(L, 1);
		AssetFileManager.CheckGC(thisLen);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitPathInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		AssetFileManager.InitPathInfo();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsZipFile(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		bool obj = AssetFileManager.IsZipFile(arg0);
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindFile(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string obj = AssetFileManager.FindFile(arg0);
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadDownloadFile(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		byte[] obj = AssetFileManager.LoadDownloadFile(arg0);
		// The byte[] result is passed to PushArray rather than Push.
		LuaScriptMgr.PushArray(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadFileAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LoadFileRequest arg0 = (LoadFileRequest)LuaScriptMgr.GetNetObject(L, 1, typeof(LoadFileRequest));
		// The IEnumerator is returned to Lua without being stepped; nothing in this callback
		// iterates it.
		IEnumerator obj = AssetFileManager.LoadFileAsync(arg0);
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadFileSync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		byte[] obj = AssetFileManager.LoadFileSync(arg0);
		LuaScriptMgr.PushArray(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadVersions(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Like LoadFileAsync, the enumerator goes back to Lua without being stepped here.
		IEnumerator obj = AssetFileManager.LoadVersions();
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsFileExists(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		bool obj = AssetFileManager.IsFileExists(arg0);
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFileLength(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int obj = AssetFileManager.GetFileLength(arg0);
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsPIPLZ(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The Lua argument is read as an array of numbers converted to byte before the check runs
		// on it.
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		bool obj = AssetFileManager.IsPIPLZ(arg0);
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadSingleAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The second Lua argument is read into an object[] and passed through unchanged.
		object[] arg1 = LuaScriptMgr.GetArrayObject<object>(L, 2);
		IEnumerator obj = AssetFileManager.LoadSingleAssetBundle(arg0, arg1);
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadSingleAssetBundleSync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// arg1 goes in by ref, and whatever AssetFileManager writes back is returned to Lua as an
		// extra result.
		int arg1 = (int)LuaScriptMgr.GetNetObject(L, 2, typeof(int));
		AssetBundle ret = AssetFileManager.LoadSingleAssetBundleSync(arg0, ref arg1);
		LuaScriptMgr.Push(L, ret);
		// Push order sets the Lua results: the AssetBundle first, then the updated int, so a Lua
		// call such as b, n = LoadSingleAssetBundleSync(name, 0) receives both.
		LuaScriptMgr.Push(L, arg1);
		// Two is returned because two values were pushed; returning 1 would discard the updated
		// int.
		return 2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlatformPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string obj = AssetFileManager.GetPlatformPath();
		LuaScriptMgr.Push(L, obj);
		return 1;
	}
}
