/*
 * Owns one Lua state and bridges it to C#. create builds the state, registers the wrapped types
 * and installs a require loader; Start then runs main.lua and caches its global hooks, which
 * Update, LateUpdate and FixedUpdate call when present. The state, its translator and the instance
 * sit in static fields, so create must come before Start, and Destroy clears all three so a later
 * create starts over. RegisterLib publishes a type as a global table, the Push helpers put C#
 * values on the Lua stack, and the Get helpers read them back, raising a Lua error on a wrong
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LuaInterface;

/// <summary>
/// The script engine's front end: one Lua state per process with the game's bindings, the main
/// script's hooks and events, and the stack helpers every *Wrap.cs uses.
/// </summary>
public class LuaScriptMgr
{
	/// <summary>
	/// Set at the end of create and cleared by Destroy; while it is non-null, create does nothing.
	/// </summary>
	static LuaScriptMgr instance;
	/// <summary>
	/// The state's object translator, which every helper uses to map CLR objects to and from stack
	/// values; null before create and after Destroy.
	/// </summary>
	static ObjectTranslator translator;
	public static LuaScriptMgr Instance { get { return instance; } }
	public static LuaState lua;
	/// <summary>
	/// Global functions from main.lua, taken by Start; create sets them back to null until Start
	/// fills them again.
	/// </summary>
	public static LuaFunction LuaComponentAwake;
	public static LuaFunction LuaComponentStart;
	public static LuaFunction LuaComponentOnEnable;
	public static LuaFunction LuaComponentOnPressed;
	public static LuaFunction LuaComponentOnDisable;
	public static LuaFunction LuaComponentOnDestroy;
	public static LuaFunction LuaApplicationQuit;
	/// <summary>
	/// Per-frame hooks from main.lua; each call method below skips its hook while it is null, as it
	/// is before Start.
	/// </summary>
	LuaFunction updateFunc;
	LuaFunction lateUpdateFunc;
	LuaFunction fixedUpdateFunc;

	/// <summary>
	/// Makes the state and registers the bindings, the "cs" table and a require loader that reads
	/// modules from GameConfig.GetLuaPath(); does nothing while a state exists.
	/// </summary>
	public static void create()
	{
		// A repeated call keeps the existing state and hooks instead of building a second state.
		if (instance != null)
		{
			return;
		}
		lua = new LuaState();
		translator = lua.translator;
		IntPtr L = lua.L;
		// translator is set above before these calls because RegisterLib reads that static field.
		AssetBundleManagerWrap.Register(L);
		AssetBundleUpdatorWrap.Register(L);
		AssetFileManagerWrap.Register(L);
		DebugUIWrap.Register(L);
		GameConfigWrap.Register(L);
		GameMainWrap.Register(L);
		LZMAWrap.Register(L);
		LuaComponentWrap.Register(L);
		LuaHelperWrap.Register(L);
		ObbDownloaderWrap.Register(L);
		RandomLopWrap.Register(L);
		TweenSliderValueWrap.Register(L);
		TweenTransformWrap.Register(L);
		UIFactoryWrap.Register(L);
		SysCall.registerFunc(L, translator);
		// Sets the global LuaLoader to LoadModule, then puts it at index 2 of package.loaders,
		// after the preload searcher and ahead of the standard file searchers, so require looks
		// under GameConfig.GetLuaPath() first.
		LuaDLL.lua_pushstring(L, "LuaLoader");
		LuaDLL.lua_pushstdcallcfunction(L, LoadModule);
		LuaDLL.lua_rawset(L, LuaIndexes.LUA_GLOBALSINDEX);
		lua.DoString("table.insert(package.loaders, 2, LuaLoader)");
		// Hooks left from a state closed by Destroy belong to that state, so they are cleared
		// here.
		LuaComponentAwake = LuaComponentStart = LuaComponentOnEnable = LuaComponentOnPressed = null;
		LuaComponentOnDisable = LuaComponentOnDestroy = LuaApplicationQuit = null;
		instance = new LuaScriptMgr();
	}

	/// <summary>
	/// The require searcher gets the module name at stack index 1, and dots become folders:
	/// "ui.login" is looked for as GetLuaPath() + "ui/login.lua".
	/// </summary>
	static int LoadModule(IntPtr L)
	{
		string name = GetString(L, 1);
		string path = GameConfig.GetLuaPath() + name.Replace('.', '/') + ".lua";
		if (!File.Exists(path))
		{
			// A missing file returns a message string instead of raising, which is how a Lua 5.1
			// searcher reports no match; require gathers these strings into its error.
			Push(L, "\n\tno file '" + path + "'");
			return 1;
		}
		// On success the compiled chunk stays on the stack as the loader; the "@" chunk name makes
		// errors cite the file path.
		if (LuaDLL.luaL_loadbuffer(L, File.ReadAllBytes(path), "@" + path) != 0)
		{
			return -1;
		}
		return 1;
	}

	public object[] DoFile(string fileName)
	{
		return lua.DoFile(GameConfig.GetLuaPath() + fileName);
	}

	/// <summary>
	/// Nulls the caller's variable through ref, so a second call on it does nothing.
	/// </summary>
	public void SafeRelease(ref LuaFunction func)
	{
		if (func != null)
		{
			func.Release();
			func = null;
		}
	}

	/// <summary>
	/// Runs the main script and takes its hooks.
	/// </summary>
	public void Start()
	{
		// main.lua must run first because it defines the globals read below; they are looked up
		// only here, so a global the script sets later does not reach these fields.
		DoFile("main.lua");
		LuaComponentAwake = lua.GetFunction("LuaComponentAwake");
		LuaComponentStart = lua.GetFunction("LuaComponentStart");
		LuaComponentOnEnable = lua.GetFunction("LuaComponentOnEnable");
		LuaComponentOnPressed = lua.GetFunction("LuaComponentOnPressed");
		LuaComponentOnDisable = lua.GetFunction("LuaComponentOnDisable");
		LuaComponentOnDestroy = lua.GetFunction("LuaComponentOnDestroy");
		LuaApplicationQuit = lua.GetFunction("LuaApplicationQuit");
		updateFunc = lua.GetFunction("Update");
		lateUpdateFunc = lua.GetFunction("LateUpdate");
		fixedUpdateFunc = lua.GetFunction("FixedUpdate");
	}

	public void Update()
	{
		if (updateFunc != null)
		{
			// Only Update passes an argument, the frame's delta time; the late and fixed hooks get
			// none.
			updateFunc.Call(Time.deltaTime);
		}
	}

	public void LateUpdate()
	{
		if (lateUpdateFunc != null)
		{
			lateUpdateFunc.Call();
		}
	}

	public void FixedUpdate()
	{
		if (fixedUpdateFunc != null)
		{
			fixedUpdateFunc.Call();
		}
	}

	/// <summary>
	/// Closes the state; every function taken from it, the hooks included, reports isDisposed.
	/// </summary>
	public void Destroy()
	{
		// Clearing instance afterwards lets create build a fresh state.
		lua.Close();
		lua = null;
		translator = null;
		instance = null;
	}

	public void printObjectTranslator()
	{
		// Logs each entry of the translator's object table as its key, full type name and value.
		foreach (KeyValuePair<int, object> pair in translator.objects)
		{
			Debug.Log(pair.Key + ": " + pair.Value.GetType().FullName + " " + pair.Value);
		}
	}

	/// <summary>
	/// Hands an event (code, payload...) to the main script's receiver OnEvent, once it exists.
	/// </summary>
	public static void SendEventToLua(params object[] args)
	{
		// OnEvent is looked up on every call, so whatever receiver the script has at that moment
		// gets the event; with no state nothing is sent. The temporary function is disposed in
		// finally even when the call throws.
		LuaFunction func = lua == null ? null : lua.GetFunction("OnEvent");
		if (func != null)
		{
			try
			{
				func.Call(args);
			}
			finally
			{
				func.Dispose();
			}
		}
	}

	/// <summary>
	/// Publishes the global table libName for type t; lookups fall back to baseType's members.
	/// </summary>
	public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
	{
		int oldTop = LuaDLL.lua_gettop(L);
		// t's metatable sits at oldTop + 1; with a baseType, that metatable gets baseType's
		// metatable as its own, so lookups fall through to the base.
		translator.PushMetatable(L, t);
		if (baseType != null)
		{
			translator.PushMetatable(L, baseType);
			LuaDLL.lua_setmetatable(L, -2);
		}
		// Methods go straight into t's metatable, which is at -1 when SetFunction is called with
		// its default target.
		foreach (LuaMethod reg in regs)
		{
			SetFunction(L, reg.name, reg.func);
		}
		// Pushes the metatable's .get and .set entries, so .get is at -2 and .set at -1; each
		// getter goes into .get and each setter into .set, and SetFunction skips a null one.
		LuaDLL.lua_pushstring(L, ".get");
		LuaDLL.lua_rawget(L, -2);
		LuaDLL.lua_pushstring(L, ".set");
		LuaDLL.lua_rawget(L, -3);
		foreach (LuaField field in fields)
		{
			SetFunction(L, field.name, field.getter, -2);
			SetFunction(L, field.name, field.setter);
		}
		// The global is an empty table with t's metatable, so every access to it goes through that
		// metatable; settop then drops the metatable, .get and .set pushed above.
		LuaDLL.lua_pushstring(L, libName);
		LuaDLL.lua_createtable(L, 0, 0);
		LuaDLL.lua_pushvalue(L, oldTop + 1);
		LuaDLL.lua_setmetatable(L, -2);
		LuaDLL.lua_rawset(L, LuaIndexes.LUA_GLOBALSINDEX);
		LuaDLL.lua_settop(L, oldTop);
	}

	/// <summary>
	/// table is the target's index before the name and function are pushed; those two pushes move
	/// it down by two, so the default -1 becomes -3.
	/// </summary>
	static void SetFunction(IntPtr L, string name, LuaCSFunction func, int table = -1)
	{
		if (func != null)
		{
			LuaDLL.lua_pushstring(L, name);
			LuaDLL.lua_pushstdcallcfunction(L, func);
			LuaDLL.lua_rawset(L, table - 2);
		}
	}

	public static void CheckArgsCount(IntPtr L, int count)
	{
		int n = LuaDLL.lua_gettop(L);
		// Only an exact count passes, and the message gives the number passed, not the number
		// expected.
		if (n != count)
		{
			LuaDLL.luaL_error(L, string.Format("no overload for method takes '{0}' arguments", n));
		}
	}

	/// <summary>
	/// Tests, without raising an error, that the values from begin on match the types.
	/// </summary>
	public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
	{
		for (int i = 0; i < types.Length; i++)
		{
			// types[i] is checked against the value at begin + i, and values past types.Length are
			// not looked at. A string type needs a real Lua string, so a number fails; other
			// primitives accept any number.
			int pos = begin + i;
			LuaTypes luaType = LuaDLL.lua_type(L, pos);
			Type t = types[i];
			bool ok;
			if (t == typeof(string))
			{
				ok = luaType == LuaTypes.LUA_TSTRING;
			}
			else if (t == typeof(bool))
			{
				ok = luaType == LuaTypes.LUA_TBOOLEAN;
			}
			else if (t.IsPrimitive)
			{
				ok = luaType == LuaTypes.LUA_TNUMBER;
			}
			else if (t == typeof(LuaFunction))
			{
				ok = luaType == LuaTypes.LUA_TFUNCTION;
			}
			else if (t == typeof(LuaTable))
			{
				ok = luaType == LuaTypes.LUA_TTABLE;
			}
			else
			{
				// Any other type accepts nil, or an object from the translator that is an instance
				// of t.
				ok = luaType == LuaTypes.LUA_TNIL || t.IsInstanceOfType(translator.GetObject(L, pos));
			}
			if (!ok)
			{
				return false;
			}
		}
		return true;
	}

	public static void Push(IntPtr L, string str) { LuaDLL.lua_pushstring(L, str); }
	public static void Push(IntPtr L, bool b) { LuaDLL.lua_pushboolean(L, b); }
	/// <summary>
	/// Every numeric width becomes a Lua number, which is a double, so a long above 2^53 loses
	/// precision.
	/// </summary>
	public static void Push(IntPtr L, int d) { LuaDLL.lua_pushnumber(L, d); }
	public static void Push(IntPtr L, long d) { LuaDLL.lua_pushnumber(L, d); }
	public static void Push(IntPtr L, float d) { LuaDLL.lua_pushnumber(L, d); }
	public static void Push(IntPtr L, double d) { LuaDLL.lua_pushnumber(L, d); }
	public static void Push(IntPtr L, IntPtr p) { LuaDLL.lua_pushlightuserdata(L, p); }
	public static void Push(IntPtr L, Vector3 v3) { translator.PushVar(L, v3); }
	public static void Push(IntPtr L, Type t) { translator.PushObject(L, t); }
	public static void Push(IntPtr L, IEnumerator iter) { translator.PushObject(L, iter); }
	public static void Push(IntPtr L, Delegate ev) { translator.PushObject(L, ev); }
	public static void Push(IntPtr L, UnityEngine.Object obj) { translator.PushVar(L, obj); }
	public static void PushObject(IntPtr L, object o) { translator.PushObject(L, o); }
	public static void PushVarObject(IntPtr L, object o) { translator.PushVar(L, o); }
	public static void PushArray(IntPtr L, Array o) { translator.PushObject(L, o); }

	static string TypeName(IntPtr L, int stackPos)
	{
		object o = translator.GetObject(L, stackPos);
		// Names a value for messages: the CLR type name of a translated object, else the Lua type
		// without its five-character prefix, so LUA_TNUMBER gives "number".
		return o != null ? o.GetType().Name : LuaDLL.lua_type(L, stackPos).ToString().Substring(5).ToLower();
	}

	static void ArgError(IntPtr L, int stackPos, string expected)
	{
		// Raises a Lua error such as "bad argument #2 (number expected, got string)".
		LuaDLL.luaL_error(L, string.Format("bad argument #{0} ({1} expected, got {2})", stackPos, expected, TypeName(L, stackPos)));
	}

	/// <summary>
	/// Reads any value as a string: nil gives null, a CLR object its ToString().
	/// </summary>
	public static string GetLuaString(IntPtr L, int stackPos)
	{
		switch (LuaDLL.lua_type(L, stackPos))
		{
			case LuaTypes.LUA_TNIL: return null;
			case LuaTypes.LUA_TSTRING: return LuaDLL.lua_tostring(L, stackPos);
			// Numbers are read through GetString, which converts a copy and leaves the stack value
			// unchanged.
			case LuaTypes.LUA_TNUMBER: return GetString(L, stackPos);
			case LuaTypes.LUA_TBOOLEAN: return LuaDLL.lua_toboolean(L, stackPos) ? "true" : "false";
			default:
				// Any other value gives a translated object's ToString(), or else just the Lua
				// type name, such as "table" for a plain table.
				object o = translator.GetObject(L, stackPos);
				return o != null ? o.ToString() : TypeName(L, stackPos);
		}
	}

	public static string GetString(IntPtr L, int stackPos)
	{
		LuaTypes luaType = LuaDLL.lua_type(L, stackPos);
		if (luaType == LuaTypes.LUA_TNIL)
		{
			return null;
		}
		// A number passes and is read in its string form, so 12 gives "12"; any type other than
		// nil, string or number raises.
		if (luaType != LuaTypes.LUA_TSTRING && luaType != LuaTypes.LUA_TNUMBER)
		{
			ArgError(L, stackPos, "string");
		}
		// lua_tostring turns a number into a string in place, which would change the caller's
		// argument; reading a pushed copy and popping it leaves the stack as it was.
		LuaDLL.lua_pushvalue(L, stackPos);
		string s = LuaDLL.lua_tostring(L, -1);
		LuaDLL.lua_pop(L, 1);
		return s;
	}

	public static double GetNumber(IntPtr L, int stackPos)
	{
		// lua_isnumber also accepts a string that converts to a number, such as "3", which
		// lua_tonumber then reads as 3.
		if (LuaDLL.lua_isnumber(L, stackPos) == 0)
		{
			ArgError(L, stackPos, "number");
		}
		return LuaDLL.lua_tonumber(L, stackPos);
	}

	public static bool GetBoolean(IntPtr L, int stackPos)
	{
		// Only a real boolean passes; nil and numbers raise instead of being read as true or
		// false.
		if (LuaDLL.lua_type(L, stackPos) != LuaTypes.LUA_TBOOLEAN)
		{
			ArgError(L, stackPos, "boolean");
		}
		return LuaDLL.lua_toboolean(L, stackPos);
	}

	public static object GetLuaObject(IntPtr L, int stackPos)
	{
		return translator.GetObject(L, stackPos);
	}

	public static object GetVarObject(IntPtr L, int stackPos)
	{
		return translator.GetVar(L, stackPos);
	}

	public static Type GetTypeObject(IntPtr L, int stackPos)
	{
		return (Type)GetNetObject(L, stackPos, typeof(Type));
	}

	/// <summary>
	/// Reads a Unity object of the given type; nil and a destroyed object give null.
	/// </summary>
	public static UnityEngine.Object GetUnityObject(IntPtr L, int stackPos, Type type)
	{
		UnityEngine.Object o = (UnityEngine.Object)GetNetObject(L, stackPos, type);
		// Unity's overloaded == treats a destroyed object as null, so such an object comes back as
		// a plain null reference.
		return o == null ? null : o;
	}

	public static UnityEngine.Object GetUnityObjectSelf(IntPtr L, int stackPos, string type)
	{
		UnityEngine.Object o = translator.GetObject(L, stackPos) as UnityEngine.Object;
		// A value that is not a Unity object, nil, or a destroyed object raises an error naming
		// the given type.
		if (o == null)
		{
			LuaDLL.luaL_error(L, string.Format("trying to invoke a method on a nil or destroyed {0}", type));
		}
		return o;
	}

	public static object GetNetObjectSelf(IntPtr L, int stackPos, string type)
	{
		object o = translator.GetObject(L, stackPos);
		if (o == null)
		{
			LuaDLL.luaL_error(L, string.Format("trying to invoke a method on a nil {0}", type));
		}
		return o;
	}

	/// <summary>
	/// Reads a CLR object of the given type or nil; a number is taken for a numeric type.
	/// </summary>
	public static object GetNetObject(IntPtr L, int stackPos, Type type)
	{
		LuaTypes luaType = LuaDLL.lua_type(L, stackPos);
		// nil is checked first and gives null for any type; then a number for a primitive type is
		// converted, and Convert rounds, so 2.7 gives the int 3.
		if (luaType == LuaTypes.LUA_TNIL)
		{
			return null;
		}
		if (luaType == LuaTypes.LUA_TNUMBER && type.IsPrimitive)
		{
			return Convert.ChangeType(LuaDLL.lua_tonumber(L, stackPos), type);
		}
		object o = translator.GetObject(L, stackPos);
		// Otherwise the object must be an instance of type; a null object fails this check and
		// raises.
		if (!type.IsInstanceOfType(o))
		{
			ArgError(L, stackPos, type.Name);
		}
		return o;
	}

	public static T GetNetObject<T>(IntPtr L, int stackPos)
	{
		return (T)GetNetObject(L, stackPos, typeof(T));
	}

	public static LuaFunction GetLuaFunction(IntPtr L, int stackPos)
	{
		LuaTypes luaType = LuaDLL.lua_type(L, stackPos);
		if (luaType == LuaTypes.LUA_TNIL)
		{
			return null;
		}
		// nil gives null and a non-function raises; ToLuaFunction below makes neither check.
		if (luaType != LuaTypes.LUA_TFUNCTION)
		{
			ArgError(L, stackPos, "function");
		}
		return translator.GetFunction(L, stackPos);
	}

	public static LuaFunction ToLuaFunction(IntPtr L, int stackPos)
	{
		return translator.GetFunction(L, stackPos);
	}

	public static T[] GetArrayNumber<T>(IntPtr L, int stackPos)
	{
		// Each element is read with GetNumber and converted, so an element that is not a number
		// raises, and fractional values are rounded for an integer T.
		return GetArray<T>(L, stackPos, i => (T)Convert.ChangeType(GetNumber(L, i), typeof(T)));
	}

	/// <summary>
	/// A CLR array comes back as itself, so what C# writes into it reaches Lua; a table is copied.
	/// </summary>
	public static T[] GetArrayObject<T>(IntPtr L, int stackPos)
	{
		return GetArray<T>(L, stackPos, i => (T)translator.GetVar(L, i));
	}

	static T[] GetArray<T>(IntPtr L, int stackPos, Func<int, T> read)
	{
		LuaTypes luaType = LuaDLL.lua_type(L, stackPos);
		// A table is read as a sequence from index 1 up to its length, so {4,5,6} gives three
		// elements; each is pushed, read at the top and popped, so stackPos stays valid.
		if (luaType == LuaTypes.LUA_TTABLE)
		{
			T[] array = new T[(int)LuaDLL.lua_objlen(L, stackPos)];
			for (int i = 0; i < array.Length; i++)
			{
				LuaDLL.lua_rawgeti(L, stackPos, i + 1);
				array[i] = read(LuaDLL.lua_gettop(L));
				LuaDLL.lua_pop(L, 1);
			}
			return array;
		}
		// Anything else must already be a CLR T[], and nil gives null.
		return (T[])GetNetObject(L, stackPos, typeof(T[]));
	}

	static object GetStruct(IntPtr L, int stackPos, Type type)
	{
		object v = translator.GetValue(L, stackPos, type);
		// A null result raises here, so the struct casts below never unbox null.
		if (v == null)
		{
			ArgError(L, stackPos, type.Name);
		}
		return v;
	}

	public static Vector3 GetVector3(IntPtr L, int stackPos) { return (Vector3)GetStruct(L, stackPos, typeof(Vector3)); }
	public static Vector4 GetVector4(IntPtr L, int stackPos) { return (Vector4)GetStruct(L, stackPos, typeof(Vector4)); }
	public static Quaternion GetQuaternion(IntPtr L, int stackPos) { return (Quaternion)GetStruct(L, stackPos, typeof(Quaternion)); }
	public static Color GetColor(IntPtr L, int stackPos) { return (Color)GetStruct(L, stackPos, typeof(Color)); }
}
