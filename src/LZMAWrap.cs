/// <summary>
/// Exposes the static methods of LZMA to Lua scripts as a library named "LZMA". Register binds each
/// Lua-visible name to one of the callbacks below. Each callback reads its arguments from the Lua
/// stack by position, starting at slot 1. It then forwards them to the LZMA method of the same
/// purpose and pushes any result back. Its return value is the count of values it pushed. New and
/// GetClassType cover object creation and type lookup, alongside the compression, diff/patch and
/// APK file calls.
/// </summary>
public class LZMAWrap
{
	public LZMAWrap()
	{
	}

	/// <summary>
	/// Cached once per class so GetClassType can push the same Type object on every call.
	/// </summary>
	private static System.Type classType = typeof(LZMA);

	/// <summary>
	/// Must run against a live Lua state before any script refers to LZMA. Each Lua name in the
	/// table maps to the callback that serves it, so a renamed callback must be renamed here too.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("Compress", Compress),
			new LuaMethod("Decompress", Decompress),
			new LuaMethod("CompressFile", CompressFile),
			new LuaMethod("DecompressFile", DecompressFile),
			new LuaMethod("SetCompressLevel", SetCompressLevel),
			new LuaMethod("DiffFile", DiffFile),
			new LuaMethod("PatchFile", PatchFile),
			new LuaMethod("EncOrDec", EncOrDec),
			new LuaMethod("LoadFileFromAPK", LoadFileFromAPK),
			new LuaMethod("FileExistsInAPK", FileExistsInAPK),
			new LuaMethod("GetFileLengthInAPK", GetFileLengthInAPK),
			new LuaMethod("New", _CreateLZMA),
			new LuaMethod("GetClassType", GetClassType),
		};

		// The library exposes no fields or properties to Lua, only the methods above.
		LuaField[] fields = new LuaField[0];
		// Registers under the global name "LZMA", with object as the base type.
		LuaScriptMgr.RegisterLib(L, "LZMA", typeof(LZMA), methods, fields, typeof(object));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateLZMA(System.IntPtr L)
	{
		// The Lua stack top equals the number of arguments passed, so only a bare LZMA.New() call
		// creates an instance.
		int count = LuaInterface.LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			LZMA obj = new LZMA();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		
		// Any call with one or more arguments is reported to Lua as an error rather than ignored.
		LuaInterface.LuaDLL.luaL_error(L, "invalid arguments to method: LZMA.New");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Compress(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The byte array comes from Lua stack slot 1. The result is pushed as an array, so the
		// function returns 1.
		System.Byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		System.Byte[] o = LZMA.Compress(arg0);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Decompress(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		System.Byte[] o = LZMA.Decompress(arg0);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CompressFile(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both paths are passed in slot order, with slot 1 as the first argument and slot 2 as the
		// second.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = LZMA.CompressFile(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int DecompressFile(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = LZMA.DecompressFile(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetCompressLevel(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		LZMA.SetCompressLevel(arg0);
		// Returns 0 because nothing is pushed, so Lua receives no value from this call.
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int DiffFile(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// All three strings keep their slot order when passed to LZMA.DiffFile. Swapping them
		// would change which file plays which role.
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		bool o = LZMA.DiffFile(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int PatchFile(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		// Uses the same three-argument, slot-ordered pattern as DiffFile, and its bool result is
		// handed back to Lua.
		bool o = LZMA.PatchFile(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int EncOrDec(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		// Nothing is pushed afterwards, so the Lua caller receives no return value from EncOrDec.
		LZMA.EncOrDec(arg0);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadFileFromAPK(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// Two strings from slots 1 and 2 select the file, and the returned bytes go back to Lua as
		// an array.
		System.Byte[] o = LZMA.LoadFileFromAPK(arg0, arg1);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int FileExistsInAPK(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = LZMA.FileExistsInAPK(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetFileLengthInAPK(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// The int length is pushed as a Lua number.
		int o = LZMA.GetFileLengthInAPK(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
