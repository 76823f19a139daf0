/*
 * Exposes the Unity component type LuaComponent to Lua through the LuaInterface binding layer.
 * Register builds one table of callable methods and one of get/set properties, then hands both to
 * LuaScriptMgr.RegisterLib under the Lua name "LuaComponent" with MonoBehaviour as the base type.
 * Every callback is a static function that receives the Lua state, reads its arguments from stack
 * slots and returns how many results it pushed. Instance accessors take the component from slot 1,
 * and setters take the new value from slot 3. The lifecycle entries simply forward a Lua call to
 * the matching method on the component.
 */
using UnityEngine;
using System;
using LuaInterface;

public class LuaComponentWrap
{
	/// <summary>
	/// Cached once per type and handed to Lua by GetClassType, so each call pushes the same Type
	/// object instead of evaluating typeof again.
	/// </summary>
	static Type classType = typeof(LuaComponent);

	public static void Register(IntPtr L)
	{
		// The string in each pair is the name Lua code uses. "New" is bound to a function that
		// only raises an error, and "__eq" is the Lua equality metamethod, so == between two of
		// these values from Lua runs Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Awake", Awake),
			new LuaMethod("Start", Start),
			new LuaMethod("RecycleStart", RecycleStart),
			new LuaMethod("OnDisable", OnDisable),
			new LuaMethod("OnDestroy", OnDestroy),
			new LuaMethod("New", _CreateLuaComponent),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter with a setter for one member. PreLuaScript is static on
		// LuaComponent, so its two accessors never look at an instance.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("PreLuaScript", get_PreLuaScript, set_PreLuaScript),
			new LuaField("luaScript", get_luaScript, set_luaScript),
			new LuaField("luaTag", get_luaTag, set_luaTag),
			new LuaField("luaScriptName", get_luaScriptName, set_luaScriptName),
			new LuaField("luaGoParams", get_luaGoParams, set_luaGoParams),
			new LuaField("monoBehaviours", get_monoBehaviours, set_monoBehaviours),
			new LuaField("luaComponentObject", get_luaComponentObject, set_luaComponentObject),
			new LuaField("luaFullTypeName", get_luaFullTypeName, set_luaFullTypeName),
			new LuaField("awakeDone", get_awakeDone, set_awakeDone),
			new LuaField("isAlert", get_isAlert, set_isAlert),
		};

		// Passing MonoBehaviour as the base type lets the registration layer link this type to its
		// parent's bindings.
		LuaScriptMgr.RegisterLib(L, "LuaComponent", typeof(LuaComponent), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaComponent(IntPtr L)
	{
		// luaL_error raises a Lua error and does not return to this function. The return below
		// exists only because the C# compiler requires a value.
		LuaDLL.luaL_error(L, "LuaComponent class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes one value onto the Lua stack, so the return value of 1 tells Lua to take exactly
		// one result.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PreLuaScript(IntPtr L)
	{
		// Static member, so slot 1 is never read and the result is the same no matter which value
		// Lua indexed.
		LuaScriptMgr.Push(L, LuaComponent.PreLuaScript);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaScript(IntPtr L)
	{
		// Slot 1 holds the value Lua indexed. The cast turns a Lua nil into a null reference,
		// which the check below catches.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			// The message depends on what was indexed. A table in slot 1 means a plain Lua table
			// or the class table was used instead of a component, so the member is reported as
			// unknown. Anything else is reported as indexing nil. After luaL_error, control never
			// reaches the push.
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaScript");
			else
				LuaDLL.luaL_error(L, "attempt to index luaScript on a nil value");
		}

		LuaScriptMgr.Push(L, obj.luaScript);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaTag(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaTag");
			else
				LuaDLL.luaL_error(L, "attempt to index luaTag on a nil value");
		}

		LuaScriptMgr.Push(L, obj.luaTag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaScriptName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaScriptName");
			else
				LuaDLL.luaL_error(L, "attempt to index luaScriptName on a nil value");
		}

		LuaScriptMgr.Push(L, obj.luaScriptName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaGoParams(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaGoParams");
			else
				LuaDLL.luaL_error(L, "attempt to index luaGoParams on a nil value");
		}

		// The array is pushed as a single Lua value through PushArray, not element by element, so
		// the getter still returns 1.
		LuaScriptMgr.PushArray(L, obj.luaGoParams);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_monoBehaviours(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name monoBehaviours");
			else
				LuaDLL.luaL_error(L, "attempt to index monoBehaviours on a nil value");
		}

		LuaScriptMgr.PushArray(L, obj.monoBehaviours);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaComponentObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaComponentObject");
			else
				LuaDLL.luaL_error(L, "attempt to index luaComponentObject on a nil value");
		}

		// The setter reads this member with GetNumber, so Lua sees a number here, not a Unity
		// object.
		LuaScriptMgr.Push(L, obj.luaComponentObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaFullTypeName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaFullTypeName");
			else
				LuaDLL.luaL_error(L, "attempt to index luaFullTypeName on a nil value");
		}

		LuaScriptMgr.Push(L, obj.luaFullTypeName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_awakeDone(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name awakeDone");
			else
				LuaDLL.luaL_error(L, "attempt to index awakeDone on a nil value");
		}

		LuaScriptMgr.Push(L, obj.awakeDone);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isAlert(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isAlert");
			else
				LuaDLL.luaL_error(L, "attempt to index isAlert on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isAlert);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PreLuaScript(IntPtr L)
	{
		// The value is read from slot 3. Because the member is static, the instance in slot 1 is
		// ignored and the new value applies to every LuaComponent.
		LuaComponent.PreLuaScript = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaScript(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaScript");
			else
				LuaDLL.luaL_error(L, "attempt to index luaScript on a nil value");
		}

		// Reads the incoming value at slot 3 as a string and stores it on the component found in
		// slot 1.
		obj.luaScript = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaTag(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaTag");
			else
				LuaDLL.luaL_error(L, "attempt to index luaTag on a nil value");
		}

		obj.luaTag = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaScriptName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaScriptName");
			else
				LuaDLL.luaL_error(L, "attempt to index luaScriptName on a nil value");
		}

		obj.luaScriptName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaGoParams(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaGoParams");
			else
				LuaDLL.luaL_error(L, "attempt to index luaGoParams on a nil value");
		}

		// GetArrayObject turns the Lua value at slot 3 into a UnityEngine.Object[] before it
		// replaces the component's current array.
		obj.luaGoParams = LuaScriptMgr.GetArrayObject<UnityEngine.Object>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_monoBehaviours(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name monoBehaviours");
			else
				LuaDLL.luaL_error(L, "attempt to index monoBehaviours on a nil value");
		}

		// Same conversion as luaGoParams, but the elements are typed as MonoBehaviour.
		obj.monoBehaviours = LuaScriptMgr.GetArrayObject<UnityEngine.MonoBehaviour>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaComponentObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaComponentObject");
			else
				LuaDLL.luaL_error(L, "attempt to index luaComponentObject on a nil value");
		}

		// The value at slot 3 is read with GetNumber and stored directly in the field.
		obj.luaComponentObject = LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaFullTypeName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaFullTypeName");
			else
				LuaDLL.luaL_error(L, "attempt to index luaFullTypeName on a nil value");
		}

		obj.luaFullTypeName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_awakeDone(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name awakeDone");
			else
				LuaDLL.luaL_error(L, "attempt to index awakeDone on a nil value");
		}

		// Slot 3 is read with GetBoolean before it is assigned.
		obj.awakeDone = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isAlert(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaComponent obj = (LuaComponent)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isAlert");
			else
				LuaDLL.luaL_error(L, "attempt to index isAlert on a nil value");
		}

		obj.isAlert = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Awake(IntPtr L)
	{
		// Exactly one argument is accepted, the component itself, as in comp:Awake().
		// GetUnityObjectSelf uses the type name when it reports a wrong self value.
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaComponent obj = (LuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaComponent");
		obj.Awake();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same pattern as Awake: one argument, then a direct call with nothing pushed back.
		LuaComponent obj = (LuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaComponent");
		obj.Start();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RecycleStart(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaComponent obj = (LuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaComponent");
		// The enumerator from RecycleStart is handed back to Lua as the single result rather than
		// iterated here, so whoever receives it decides how it is driven.
		System.Collections.IEnumerator o = obj.RecycleStart();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnDisable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Forwards to the component's OnDisable. This binding does not check whether Unity has
		// already disabled the component.
		LuaComponent obj = (LuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaComponent");
		obj.OnDisable();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnDestroy(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Forwards to OnDestroy and returns no values to Lua.
		LuaComponent obj = (LuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaComponent");
		obj.OnDestroy();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The 'as' cast yields null for any value that is not a UnityEngine.Object, so a nil or a
		// plain table compares like a null reference.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Both operands are typed as UnityEngine.Object, so Unity's overloaded == applies, which
		// treats a destroyed object as equal to null. Two references to the same live component
		// give true, and a destroyed component compared with nil also gives true.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
