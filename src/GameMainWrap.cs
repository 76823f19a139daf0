/*
 * Exposes the GameMain Unity component to Lua. Register builds one table of callable methods and
 * one of field getter/setter pairs, then passes both to LuaScriptMgr.RegisterLib under the global
 * name GameMain. Every callback follows the Lua C-function convention: it reads its arguments from
 * the Lua stack at L, calls into GameMain, pushes any result and returns the number of values it
 * pushed. Instance members take the GameMain object from stack slot 1, while static members ignore
 * it. Field setters take the new value from slot 3.
 */
using System;
using LuaInterface;

public class GameMainWrap
{
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name Lua code uses with the static callback that serves it, so
		// renaming a GameMain method means updating both the string and the callback here.
		LuaMethod[] reg = new LuaMethod[]
		{
			new LuaMethod("Start", Start),
			new LuaMethod("Start2", Start2),
			new LuaMethod("Start3", Start3),
			new LuaMethod("DoStart3", DoStart3),
			new LuaMethod("showMessage", showMessage),
			new LuaMethod("UnloadUnusedAssets", UnloadUnusedAssets),
			new LuaMethod("OnInvokeResult", OnInvokeResult),
			new LuaMethod("FocusChange", FocusChange),
			new LuaMethod("setStartCoroutine", setStartCoroutine),
			new LuaMethod("IEStartCoroutine", IEStartCoroutine),
			new LuaMethod("httpGet", httpGet),
			new LuaMethod("New", _CreateGameMain),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each field maps a Lua-visible name to a getter and a setter. Only fengmianGo is an
		// instance field, so it is the only one whose accessors need the object in slot 1.
		LuaField[] field = new LuaField[]
		{
			new LuaField("uiRoot", get_uiRoot, set_uiRoot),
			new LuaField("aniUIRoot", get_aniUIRoot, set_aniUIRoot),
			new LuaField("topUIRoot", get_topUIRoot, set_topUIRoot),
			new LuaField("Instance", get_Instance, set_Instance),
			new LuaField("fengmianGo", get_fengmianGo, set_fengmianGo),
			new LuaField("audioPool", get_audioPool, set_audioPool),
			new LuaField("effectPool", get_effectPool, set_effectPool),
			new LuaField("herosGo", get_herosGo, set_herosGo),
			new LuaField("clientReset", get_clientReset, set_clientReset),
			new LuaField("firstRun", get_firstRun, set_firstRun),
			new LuaField("loadedOK", get_loadedOK, set_loadedOK),
			new LuaField("startTime", get_startTime, set_startTime),
		};

		// GameMain is registered with MonoBehaviour as its base type.
		LuaScriptMgr.RegisterLib(L, "GameMain", typeof(GameMain), reg, field, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// Unity components are created with AddComponent, not with a constructor, so a Lua call to
	/// GameMain.New always raises a Lua error and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGameMain(IntPtr L)
	{
		LuaDLL.luaL_error(L, "GameMain class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Cached so GetClassType can push the same Type object on every call.
	/// </summary>
	static Type classType = typeof(GameMain);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// The static getters ignore whatever object or table Lua indexed and push the shared static
	/// value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uiRoot(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.uiRoot);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_aniUIRoot(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.aniUIRoot);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_topUIRoot(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.topUIRoot);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.Instance);
		return 1;
	}

	/// <summary>
	/// Reads an instance field, so the GameMain object must sit in slot 1. Lua code reaching this
	/// through the class table, rather than an instance, gets the unknown member error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fengmianGo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameMain obj = (GameMain)o;

		// Slot 1 converts to null when it is a plain table or nil. The Lua type picks the message:
		// a table means the member was looked up on the class, and anything else means indexing a
		// nil value. luaL_error raises the error before the field is read below.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fengmianGo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fengmianGo on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.fengmianGo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_audioPool(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.audioPool);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_effectPool(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.effectPool);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_herosGo(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.herosGo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clientReset(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.clientReset);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_firstRun(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.firstRun);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_loadedOK(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.loadedOK);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_startTime(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.startTime);
		return 1;
	}

	/// <summary>
	/// In an assignment such as GameMain.uiRoot = go, the value is in slot 3, after the indexed
	/// object and the key. Slots 1 and 2 are unused for static fields.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uiRoot(IntPtr L)
	{
		GameMain.uiRoot = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_aniUIRoot(IntPtr L)
	{
		GameMain.aniUIRoot = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_topUIRoot(IntPtr L)
	{
		GameMain.topUIRoot = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(IntPtr L)
	{
		// Replaces the shared GameMain.Instance value with whatever GameMain component Lua passes.
		GameMain.Instance = (GameMain)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameMain));
		return 0;
	}

	/// <summary>
	/// Uses the same null check as the getter, because it writes the field on a specific GameMain
	/// object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fengmianGo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameMain obj = (GameMain)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fengmianGo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fengmianGo on a nil value");
			}
		}

		obj.fengmianGo = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_audioPool(IntPtr L)
	{
		GameMain.audioPool = (pelvidor.PoolSpawn)LuaScriptMgr.GetUnityObject(L, 3, typeof(pelvidor.PoolSpawn));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_effectPool(IntPtr L)
	{
		GameMain.effectPool = (pelvidor.PoolSpawn)LuaScriptMgr.GetUnityObject(L, 3, typeof(pelvidor.PoolSpawn));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_herosGo(IntPtr L)
	{
		GameMain.herosGo = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clientReset(IntPtr L)
	{
		// The three boolean fields are all set through GetBoolean from slot 3.
		GameMain.clientReset = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_firstRun(IntPtr L)
	{
		GameMain.firstRun = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_loadedOK(IntPtr L)
	{
		GameMain.loadedOK = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_startTime(IntPtr L)
	{
		// Lua numbers arrive as doubles and are narrowed to float here, so very precise values
		// lose digits.
		GameMain.startTime = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// The argument count of 1 is only the self object. The IEnumerator from GameMain.Start is
	/// pushed back to Lua; this wrapper does not start it as a coroutine itself. Start2, Start3 and
	/// UnloadUnusedAssets follow the same pattern.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		System.Collections.IEnumerator o = obj.Start();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		System.Collections.IEnumerator o = obj.Start2();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start3(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		System.Collections.IEnumerator o = obj.Start3();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoStart3(IntPtr L)
	{
		// A static call, so Lua must pass no arguments at all, not even a self object.
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameMain.DoStart3();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int showMessage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		GameMain.showMessage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnloadUnusedAssets(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		System.Collections.IEnumerator o = obj.UnloadUnusedAssets();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnInvokeResult(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnInvokeResult(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FocusChange(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.FocusChange(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setStartCoroutine(IntPtr L)
	{
		// The five arguments are self, a GameMain.OnStartCoroutine delegate object, an arbitrary
		// value converted by GetVarObject, a number narrowed to float, and a Lua function.
		// IEStartCoroutine takes the same five but pushes the resulting IEnumerator, whereas this
		// one returns no value to Lua.
		LuaScriptMgr.CheckArgsCount(L, 5);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		GameMain.OnStartCoroutine arg0 = (GameMain.OnStartCoroutine)LuaScriptMgr.GetNetObject(L, 2, typeof(GameMain.OnStartCoroutine));
		object arg1 = LuaScriptMgr.GetVarObject(L, 3);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaFunction arg3 = LuaScriptMgr.GetLuaFunction(L, 5);
		obj.setStartCoroutine(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IEStartCoroutine(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		GameMain.OnStartCoroutine arg0 = (GameMain.OnStartCoroutine)LuaScriptMgr.GetNetObject(L, 2, typeof(GameMain.OnStartCoroutine));
		object arg1 = LuaScriptMgr.GetVarObject(L, 3);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaFunction arg3 = LuaScriptMgr.GetLuaFunction(L, 5);
		System.Collections.IEnumerator o = obj.IEStartCoroutine(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int httpGet(IntPtr L)
	{
		// Five arguments: self, a string, an integer, a FileManager.OnFinishUserActionCallback
		// delegate object and a boolean. The resulting IEnumerator is pushed back to Lua.
		LuaScriptMgr.CheckArgsCount(L, 5);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The cast truncates toward zero, so a Lua value of 2.9 arrives as 2 and -1.5 as -1.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		FileManager.OnFinishUserActionCallback arg2 = (FileManager.OnFinishUserActionCallback)LuaScriptMgr.GetNetObject(L, 4, typeof(FileManager.OnFinishUserActionCallback));
		bool arg3 = LuaScriptMgr.GetBoolean(L, 5);
		System.Collections.IEnumerator o = obj.httpGet(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Backs the __eq metamethod, so Lua's == on two GameMain values compares them as
	/// UnityEngine.Object instead of by Lua reference.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses UnityEngine.Object's overloaded == operator rather than plain reference
		// equality.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
