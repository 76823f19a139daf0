/*
 * Exposes the static UIFactory API to Lua scripts as a library named "UIFactory". Register pairs
 * each Lua-visible name with a callback and passes them to LuaScriptMgr.RegisterLib. Each callback
 * reads its arguments from the Lua stack by position, starting at 1, calls the matching UIFactory
 * member and pushes any result back. The returned int is how many values Lua receives: 1 for calls
 * with a result, 0 for void ones.
 */
using System;
using LuaInterface;

public class UIFactoryWrap
{
	public static void Register(System.IntPtr L)
	{
		// The strings are the names Lua calls; "New" maps to the constructor wrapper rather than
		// to a UIFactory method.
		LuaMethod[] regs = new LuaMethod[] {
			new LuaMethod("Instantiate", Instantiate),
			new LuaMethod("spawn", spawn),
			new LuaMethod("remove", remove),
			new LuaMethod("destroy", destroy),
			new LuaMethod("clear", clear),
			new LuaMethod("deSpawnUI", deSpawnUI),
			new LuaMethod("deSpawnComponent", deSpawnComponent),
			new LuaMethod("isCache", isCache),
			new LuaMethod("New", _CreateUIFactory),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Left empty, so no UIFactory fields or properties are reachable from Lua.
		LuaField[] fields = new LuaField[] {
		};

		LuaScriptMgr.RegisterLib(L, "UIFactory", typeof(UIFactory), regs, fields, typeof(object));
	}

	/// <summary>
	/// Cached once so GetClassType pushes the same Type object on every call.
	/// </summary>
	static Type classType = typeof(UIFactory);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIFactory(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Only a call with no arguments constructs; UIFactory.New(x) has a stack count of 1 and
		// falls through to the error.
		if (count == 0)
		{
			UIFactory obj = new UIFactory();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		// luaL_error raises a Lua error and does not return normally, so the return 0 after it
		// only satisfies the compiler.
		LuaDLL.luaL_error(L, "invalid arguments to method: UIFactory.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Instantiate(IntPtr L)
	{
		// Exactly two arguments are required: slot 1 is read as a GameObject and slot 2 as a
		// Transform.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
		UnityEngine.GameObject o = UIFactory.Instantiate(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int spawn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
		UnityEngine.GameObject arg2 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject o = UIFactory.spawn(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int remove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single argument is read as a Lua string before being handed to UIFactory.remove.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UIFactory.remove(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int destroy(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UIFactory.destroy(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int clear(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UIFactory.clear();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int deSpawnUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UIFactory.deSpawnUI(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int deSpawnComponent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		UIFactory.deSpawnComponent(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int isCache(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The bool reaches Lua as a boolean, the one value this call returns.
		bool o = UIFactory.isCache(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
