/*
 * Exposes the static ObbDownloader API to Lua through LuaInterface. Register builds a table of
 * callable methods and a table of field accessors and registers both under the global name
 * ObbDownloader. Each callback reads its arguments from the Lua stack by position, forwards them
 * to the matching static ObbDownloader member, pushes any result, and returns how many values it
 * pushed. Register must run on a Lua state before any script can use these names.
 */
using System;
using LuaInterface;

public class ObbDownloaderWrap
{
	public ObbDownloaderWrap()
    {
    }
    /// <summary>
    /// Cached once per class and handed back unchanged by GetClassType.
    /// </summary>
    private static Type classType = typeof(ObbDownloader);
	public static void Register(IntPtr L)
	{
		// The string is the name scripts must call, with its exact casing, so getState stays
		// lowercase while New maps to the constructor callback.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("CheckObbAsync", CheckObbAsync),
            new LuaMethod("InitPathInfo", InitPathInfo),
            new LuaMethod("CheckObb", CheckObb),
			new LuaMethod("DoDownloadObbAsync", DoDownloadObbAsync),
			new LuaMethod("getState", getState),
			new LuaMethod("getErrorMessage", getErrorMessage),
			new LuaMethod("getFileSize", getFileSize),
			new LuaMethod("getProgress", getProgress),
			new LuaMethod("getDownloadedSize", getDownloadedSize),
			new LuaMethod("cancel", cancel),
			new LuaMethod("finish", finish),
			new LuaMethod("New", _CreateObbDownloader),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a getter and a setter, so reading or assigning ObbDownloader.blockSize
		// in Lua routes to get_blockSize or set_blockSize.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("updateStatus", get_updateStatus, set_updateStatus),
			new LuaField("blockSize", get_blockSize, set_blockSize),
			new LuaField("obbFilePath", get_obbFilePath, set_obbFilePath),
			new LuaField("obbFileUri", get_obbFileUri, set_obbFileUri),	
            new LuaField("ObbReady", get_ObbReady, set_ObbReady)	
		};

		// typeof(object) is passed as the base type of the registered library.
		LuaScriptMgr.RegisterLib(L, "ObbDownloader", typeof(ObbDownloader), regs, fields, typeof(object));
	}

	/// <summary>
	/// The attribute lets AOT-compiled Mono builds hand this static method to native Lua as a C
	/// function pointer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateObbDownloader(IntPtr L)
	{
		// lua_gettop returns the argument count. ObbDownloader.New() yields one object, while
		// New(1) raises a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			ObbDownloader obj = new ObbDownloader();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// In standard Lua, luaL_error does not return normally, so the return 0 after it only
			// satisfies the C# signature.
			LuaDLL.luaL_error(L, "invalid arguments to method: ObbDownloader.New");
			return 0;
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CheckObbAsync(IntPtr L)
    {
        // Exactly three arguments are required. Stack positions 1 to 3 are read as strings and
        // forwarded in that same order.
        LuaScriptMgr.CheckArgsCount(L, 3);
        string arg1 = LuaScriptMgr.GetLuaString(L, 1);
        string arg2 = LuaScriptMgr.GetLuaString(L, 2);
        string arg3 = LuaScriptMgr.GetLuaString(L, 3);
        ObbDownloader.CheckObbAsync(arg1, arg2, arg3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int InitPathInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        ObbDownloader.InitPathInfo();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CheckObb(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        string arg1 = LuaScriptMgr.GetLuaString(L, 1);
        string arg2 = LuaScriptMgr.GetLuaString(L, 2);
        string arg3 = LuaScriptMgr.GetLuaString(L, 3);
        // The enumerator is pushed to Lua as one object and is not advanced here.
        System.Collections.IEnumerator o = ObbDownloader.CheckObb(arg1, arg2, arg3);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DoDownloadObbAsync(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        ObbDownloader.DoDownloadObbAsync();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int getState(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // The int result reaches Lua as a plain number.
        int o = ObbDownloader.getState();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int getErrorMessage(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        string o = ObbDownloader.getErrorMessage();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int getFileSize(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        int o = ObbDownloader.getFileSize();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int getProgress(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // The progress is pushed as a double, so fractional values survive the crossing into Lua.
        double o = ObbDownloader.getProgress();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int getDownloadedSize(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        int o = ObbDownloader.getDownloadedSize();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int cancel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        ObbDownloader.cancel();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int finish(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        ObbDownloader.finish();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_updateStatus(IntPtr L)
	{
		// Field getters skip the argument-count check and return the static value directly.
		LuaScriptMgr.Push(L, ObbDownloader.updateStatus);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_blockSize(IntPtr L)
	{
		LuaScriptMgr.Push(L, ObbDownloader.blockSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_obbFilePath(IntPtr L)
	{
		LuaScriptMgr.Push(L, ObbDownloader.obbFilePath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_obbFileUri(IntPtr L)
	{
		LuaScriptMgr.Push(L, ObbDownloader.obbFileUri);
		return 1;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_ObbReady(IntPtr L)
    {
        LuaScriptMgr.Push(L, ObbDownloader.ObbReady);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_updateStatus(IntPtr L)
	{
		// Field setters take the new value from stack index 3. The cast truncates toward zero, so
		// assigning 4.9 stores 4.
		ObbDownloader.updateStatus = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_blockSize(IntPtr L)
	{
		// blockSize uses the same truncation, so 1024.7 becomes 1024.
		ObbDownloader.blockSize = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_obbFilePath(IntPtr L)
	{
		// The assigned value is read as a string from position 3.
		ObbDownloader.obbFilePath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_obbFileUri(IntPtr L)
	{
		ObbDownloader.obbFileUri = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_ObbReady(IntPtr L)
    {
        // The assigned value is read with GetBoolean, so it is taken as a Lua boolean.
        ObbDownloader.ObbReady = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Returns the Type cached in classType, the same object on every call.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
}
