/*
 * Exposes the static members of GameConfig to Lua scripts as a library table named "GameConfig".
 * Register builds two tables: one binds Lua function names to static wrapper methods, and one
 * binds Lua field names to getter and optional setter wrappers. Both tables are handed to
 * LuaScriptMgr.RegisterLib. Every wrapper follows the Lua C-function convention: it reads its
 * arguments from the Lua stack in L, reads or writes GameConfig, pushes any result, and returns
 * how many values it pushed. The wrappers share no state of their own beyond the cached Type; all
 * data lives in GameConfig's static members.
 */
using System;
using LuaInterface;

public class GameConfigWrap
{
	public GameConfigWrap()
	{
	}

	/// <summary>
	/// Cached once so GetClassType can push the Type without calling typeof on every call.
	/// </summary>
	static Type classType = typeof(GameConfig);
	/// <summary>
	/// Must be called once per Lua state before scripts use GameConfig. The string in each
	/// LuaMethod or LuaField entry is the name Lua sees, which need not match the C# member, as
	/// with "New" bound to _CreateGameConfig.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Static functions only. Scripts call them with dot syntax, so their arguments start at
		// stack index 1.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetLuaPath", new LuaCSFunction(GetLuaPath)),
			new LuaMethod("loadConfig", new LuaCSFunction(loadConfig)),
			new LuaMethod("isApplePlatform", new LuaCSFunction(isApplePlatform)),
			new LuaMethod("getPhoneModel", new LuaCSFunction(getPhoneModel)),
			new LuaMethod("getPhoneNumber", new LuaCSFunction(getPhoneNumber)),
			new LuaMethod("getLocalCountry", new LuaCSFunction(getLocalCountry)),
			new LuaMethod("getLocalLanguage", new LuaCSFunction(getLocalLanguage)),
			new LuaMethod("getMacAddress", new LuaCSFunction(getMacAddress)),
			new LuaMethod("getClientSerial", new LuaCSFunction(getClientSerial)),
			new LuaMethod("encodeASCII", new LuaCSFunction(encodeASCII)),
			new LuaMethod("decodeASCII", new LuaCSFunction(decodeASCII)),
			new LuaMethod("getChannelCode", new LuaCSFunction(getChannelCode)),
			new LuaMethod("getPackageName", new LuaCSFunction(getPackageName)),
			new LuaMethod("New", new LuaCSFunction(_CreateGameConfig)),
			new LuaMethod("GetClassType", new LuaCSFunction(GetClassType)),
		};

		// A null second delegate leaves the field with no setter. Six fields are like this:
		// clientFilesName, versionsFileName, Platform, dataPath, dataPathWWW and cachePath. The
		// rest can be assigned from Lua, and the assignment writes straight into the static
		// GameConfig member.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("clientFilesName", new LuaCSFunction(get_clientFilesName), null),
			new LuaField("versionsFileName", new LuaCSFunction(get_versionsFileName), null),
			new LuaField("ProjName", new LuaCSFunction(get_ProjName), new LuaCSFunction(set_ProjName)),
			new LuaField("Language", new LuaCSFunction(get_Language), new LuaCSFunction(set_Language)),
			new LuaField("Version", new LuaCSFunction(get_Version), new LuaCSFunction(set_Version)),
			new LuaField("VersionInt", new LuaCSFunction(get_VersionInt), new LuaCSFunction(set_VersionInt)),
			new LuaField("DebugMode", new LuaCSFunction(get_DebugMode), new LuaCSFunction(set_DebugMode)),
			new LuaField("LocalMode", new LuaCSFunction(get_LocalMode), new LuaCSFunction(set_LocalMode)),
			new LuaField("ShowServerList", new LuaCSFunction(get_ShowServerList), new LuaCSFunction(set_ShowServerList)),
			new LuaField("FileServerURL", new LuaCSFunction(get_FileServerURL), new LuaCSFunction(set_FileServerURL)),
			new LuaField("LogMode", new LuaCSFunction(get_LogMode), new LuaCSFunction(set_LogMode)),
			new LuaField("LogLoader", new LuaCSFunction(get_LogLoader), new LuaCSFunction(set_LogLoader)),
			new LuaField("optional", new LuaCSFunction(get_optional), new LuaCSFunction(set_optional)),
			new LuaField("IpdUrl", new LuaCSFunction(get_IpdUrl), new LuaCSFunction(set_IpdUrl)),
			new LuaField("TestIpdUrl", new LuaCSFunction(get_TestIpdUrl), new LuaCSFunction(set_TestIpdUrl)),
			new LuaField("FirmwareVersion", new LuaCSFunction(get_FirmwareVersion), new LuaCSFunction(set_FirmwareVersion)),
			new LuaField("ObbMode", new LuaCSFunction(get_ObbMode), new LuaCSFunction(set_ObbMode)),
			new LuaField("ChannelCode", new LuaCSFunction(get_ChannelCode), new LuaCSFunction(set_ChannelCode)),
			new LuaField("PlatformID", new LuaCSFunction(get_PlatformID), new LuaCSFunction(set_PlatformID)),
			new LuaField("LoginMode", new LuaCSFunction(get_LoginMode), new LuaCSFunction(set_LoginMode)),
			new LuaField("WORLD_WIDTH", new LuaCSFunction(get_WORLD_WIDTH), new LuaCSFunction(set_WORLD_WIDTH)),
			new LuaField("WORLD_HEITH", new LuaCSFunction(get_WORLD_HEITH), new LuaCSFunction(set_WORLD_HEITH)),
			new LuaField("Platform", new LuaCSFunction(get_Platform), null),
			new LuaField("dataPath", new LuaCSFunction(get_dataPath), null),
			new LuaField("dataPathWWW", new LuaCSFunction(get_dataPathWWW), null),
			new LuaField("cachePath", new LuaCSFunction(get_cachePath), null),
		};

		// Null means the library is registered with no base type to inherit members from.
		Type baseType = null;
		// Registers regs, fields and the base type under the Lua name "GameConfig". Renaming here
		// changes the global name scripts must use.
		LuaScriptMgr.RegisterLib(L, "GameConfig", typeof(GameConfig), regs, fields, baseType);
	}

	/// <summary>
	/// MonoPInvokeCallback marks each static wrapper so that ahead-of-time compiled Unity builds
	/// can hand it to native Lua code as a callback. Every wrapper in this class carries it for
	/// that reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGameConfig(IntPtr L)
	{
		// Calling GameConfig.New from Lua deliberately raises a Lua error, because the class is
		// used only through static members.
		LuaDLL.luaL_error(L, "GameConfig class does not have a constructor function");
        // luaL_error raises the error rather than returning normally, so this return only
        // satisfies the C# signature.
        return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        // Lets scripts obtain the System.Type of GameConfig, for example to pass to other bound C#
        // APIs that take a Type.
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clientFilesName(IntPtr L)
	{
		// The getters below all share one pattern: push the current static value and return 1,
		// which is the number of results left on the Lua stack for the script.
		LuaScriptMgr.Push(L, GameConfig.clientFilesName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_versionsFileName(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.versionsFileName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ProjName(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.ProjName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Language(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.Language);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Version(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.Version);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_VersionInt(IntPtr L)
	{
		// VersionInt is an int on the C# side, so it reaches Lua as a number. Its setter is the
		// only place where a Lua number is narrowed back to int for this field.
		LuaScriptMgr.Push(L, GameConfig.VersionInt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DebugMode(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.DebugMode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LocalMode(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.LocalMode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ShowServerList(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.ShowServerList);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FileServerURL(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.FileServerURL);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LogMode(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.LogMode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LogLoader(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.LogLoader);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_optional(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.optional);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IpdUrl(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.IpdUrl);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TestIpdUrl(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.TestIpdUrl);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FirmwareVersion(IntPtr L)
	{
		// FirmwareVersion is read back as a long. Lua numbers here are doubles, so values beyond
		// 2^53 cannot round-trip exactly through this pair.
		LuaScriptMgr.Push(L, GameConfig.FirmwareVersion);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ObbMode(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.ObbMode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ChannelCode(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.ChannelCode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PlatformID(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.PlatformID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LoginMode(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.LoginMode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WORLD_WIDTH(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.WORLD_WIDTH);
		return 1;
	}
    
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WORLD_HEITH(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.WORLD_HEITH);
		return 1;
	}
    
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Platform(IntPtr L)
	{
		// Read-only from Lua, like dataPath, dataPathWWW and cachePath below, because no setter is
		// registered for them.
		LuaScriptMgr.Push(L, GameConfig.Platform);
		return 1;
	}
    
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dataPath(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.dataPath);
		return 1;
	}
    
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dataPathWWW(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.dataPathWWW);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cachePath(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameConfig.cachePath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ProjName(IntPtr L)
	{
		// The setters below all read the new value from stack index 3, where it sits after the
		// table and the key when Lua assigns a field. They return 0 because they push nothing
		// back.
		GameConfig.ProjName = LuaScriptMgr.GetString(L, 3);
        return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Language(IntPtr L)
	{
		GameConfig.Language = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Version(IntPtr L)
	{
		GameConfig.Version = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_VersionInt(IntPtr L)
	{
		// The cast truncates toward zero, so a script assigning 3.9 stores 3 and one assigning
		// -2.7 stores -2.
		GameConfig.VersionInt = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DebugMode(IntPtr L)
	{
		// The value is converted through GetBoolean, so the script should assign a Lua boolean
		// rather than a number or string.
		GameConfig.DebugMode = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LocalMode(IntPtr L)
	{
		GameConfig.LocalMode = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ShowServerList(IntPtr L)
	{
		GameConfig.ShowServerList = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FileServerURL(IntPtr L)
	{
		GameConfig.FileServerURL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LogMode(IntPtr L)
	{
		GameConfig.LogMode = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LogLoader(IntPtr L)
	{
		GameConfig.LogLoader = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_optional(IntPtr L)
	{
		GameConfig.optional = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IpdUrl(IntPtr L)
	{
		GameConfig.IpdUrl = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TestIpdUrl(IntPtr L)
	{
		GameConfig.TestIpdUrl = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FirmwareVersion(IntPtr L)
	{
		// Converted to long with the same truncation as the int setters, so 1.5 becomes 1.
		GameConfig.FirmwareVersion = (long)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ObbMode(IntPtr L)
	{
		GameConfig.ObbMode = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ChannelCode(IntPtr L)
	{
		GameConfig.ChannelCode = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PlatformID(IntPtr L)
	{
		GameConfig.PlatformID = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LoginMode(IntPtr L)
	{
		GameConfig.LoginMode = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_WORLD_WIDTH(IntPtr L)
	{
		// World width and height are truncated to int the same way. For example, 1280.6 becomes
		// 1280.
		GameConfig.WORLD_WIDTH = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
    
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_WORLD_HEITH(IntPtr L)
	{
		GameConfig.WORLD_HEITH = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLuaPath(IntPtr L)
	{
		// The function wrappers below check the argument count first, then call the matching
		// GameConfig method and push its return value if there is one. A call written with colon
		// syntax passes the table as an extra argument and so does not match the expected count.
		LuaScriptMgr.CheckArgsCount(L, 0);
		String o = GameConfig.GetLuaPath();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int loadConfig(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Returns 0 because loadConfig produces no value for Lua. Any effect shows up only through
		// the GameConfig fields that scripts read afterwards.
		GameConfig.loadConfig();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int isApplePlatform(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The bool is pushed as a Lua boolean, so scripts can test it directly in an if statement.
		bool o = GameConfig.isApplePlatform();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getPhoneModel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The device-query wrappers through getClientSerial all take no arguments and return
		// exactly one string each.
		string o = GameConfig.getPhoneModel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getPhoneNumber(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = GameConfig.getPhoneNumber();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getLocalCountry(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = GameConfig.getLocalCountry();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getLocalLanguage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = GameConfig.getLocalLanguage();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getMacAddress(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = GameConfig.getMacAddress();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getClientSerial(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = GameConfig.getClientSerial();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int encodeASCII(IntPtr L)
	{
		// One argument is expected: the string to encode at index 1. Here index 1 is the first
		// real argument, because static functions receive no self table.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetLuaString reads index 1 as a string before it is passed to GameConfig.encodeASCII.
		// The encoded result is pushed back as one return value.
		string str = LuaScriptMgr.GetLuaString(L, 1);
		string o = GameConfig.encodeASCII(str);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int decodeASCII(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Mirrors encodeASCII: exactly one string argument is read from index 1, and the decoded
		// string is returned to Lua.
		string str = LuaScriptMgr.GetLuaString(L, 1);
		string o = GameConfig.decodeASCII(str);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getChannelCode(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// This function is separate from the ChannelCode field. The field returns the stored
		// static value, while this calls GameConfig.getChannelCode, which may produce its result
		// differently.
		string o = GameConfig.getChannelCode();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getPackageName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The last wrapper in the file, with the same zero-argument, one-result shape as the other
		// string queries.
		string o = GameConfig.getPackageName();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
