/*
 * Exposes the static state of DebugUI to Lua scripts through LuaInterface, as a library named
 * "DebugUI" whose base type is MonoBehaviour. Register has to run before scripts can use it. It
 * binds a constructor stub, a type query and an equality metamethod, plus getter and setter pairs
 * for four static fields. Each callback reads its arguments from the Lua stack of L, pushes any
 * results, and returns how many values it pushed.
 */
using LuaInterface;

public class DebugUIWrap
{
	public DebugUIWrap()
	{
	}

	static System.Type classType = typeof(DebugUI);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateDebugUI),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("showDebugOption", get_showDebugOption, set_showDebugOption),
			new LuaField("networkDelay", get_networkDelay, set_networkDelay),
			new LuaField("unBind", get_unBind, set_unBind),
			new LuaField("cheat", get_cheat, set_cheat),
		};

		LuaScriptMgr.RegisterLib(L, "DebugUI", typeof(DebugUI), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDebugUI(System.IntPtr L)
	{
		// New raises a Lua error instead of building an object, so scripts cannot construct
		// DebugUI themselves.
		LuaDLL.luaL_error(L, "DebugUI class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_showDebugOption(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, DebugUI.showDebugOption);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_networkDelay(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, DebugUI.networkDelay);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_unBind(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, DebugUI.unBind);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cheat(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, DebugUI.cheat);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_showDebugOption(System.IntPtr L)
	{
		// Setters read the assigned value from stack slot 3.
		DebugUI.showDebugOption = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_networkDelay(System.IntPtr L)
	{
		// Lua numbers are doubles, so the cast truncates toward zero: 2.9 becomes 2.
		DebugUI.networkDelay = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_unBind(System.IntPtr L)
	{
		DebugUI.unBind = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cheat(System.IntPtr L)
	{
		DebugUI.cheat = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object lhs = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object rhs = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Arguments that are not UnityEngine.Object become null through "as", so two such values
		// compare equal. Unity's overloaded == also treats a destroyed object as equal to null.
		bool o = lhs == rhs;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
