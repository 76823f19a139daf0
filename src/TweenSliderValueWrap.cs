/*
 * Exposes the TweenSliderValue tweener to Lua scripts. Register hands LuaScriptMgr a table of
 * callable methods and a table of from/to/slider/value properties, with UITweener as the parent
 * type. Every property accessor first resolves the C# object from stack slot 1 through GetSelf,
 * then reads or writes the field. Each callback returns the number of values it pushed onto the
 * Lua stack.
 */
using System;
using UnityEngine;
using LuaInterface;

public class TweenSliderValueWrap
{
	/// <summary>
	/// Cached once so that GetClassType can push the same Type object on every call.
	/// </summary>
	private static Type classType = typeof(TweenSliderValue);

	public static void Register(IntPtr L)
	{
		// "New" is mapped to a callback that always raises an error, so Lua code cannot construct
		// this component directly.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetStartToCurrentValue", SetStartToCurrentValue),
			new LuaMethod("SetEndToCurrentValue", SetEndToCurrentValue),
			new LuaMethod("SetLoopOnFinished", SetLoopOnFinished),
			new LuaMethod("New", _CreateTweenSliderValue),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),

		};

		// Each entry pairs a getter with a setter, so all four properties can be both read and
		// written from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("from", get_from, set_from),
			new LuaField("to", get_to, set_to),
			new LuaField("slider", get_slider, set_slider),
			new LuaField("value", get_value, set_value),
		};

		LuaScriptMgr.RegisterLib(L, "TweenSliderValue", typeof(TweenSliderValue), regs, fields, typeof(UITweener));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTweenSliderValue(IntPtr L)
	{
		// luaL_error raises a Lua error and does not return normally, so the return 0 is never
		// reached.
		LuaDLL.luaL_error(L, "TweenSliderValue class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Resolves the target object for a property access and raises a descriptive Lua error when it
	/// is missing; the name argument only feeds the error text.
	/// </summary>
	static TweenSliderValue GetSelf(IntPtr L, string name)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A non-null value of another type makes this cast throw InvalidCastException instead of
		// reaching the null branch.
		TweenSliderValue obj = (TweenSliderValue)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A Lua table in slot 1 that maps to no C# object is reported as an unknown member,
			// and anything else (for example nil) is reported as indexing nil.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name " + name);
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index " + name + " on a nil value");
			}
		}

		return obj;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_from(IntPtr L)
	{
		TweenSliderValue obj = GetSelf(L, "from");
		LuaScriptMgr.Push(L, obj.from);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_to(IntPtr L)
	{
		TweenSliderValue obj = GetSelf(L, "to");
		LuaScriptMgr.Push(L, obj.to);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_slider(IntPtr L)
	{
		TweenSliderValue obj = GetSelf(L, "slider");
		LuaScriptMgr.Push(L, obj.slider);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_value(IntPtr L)
	{
		TweenSliderValue obj = GetSelf(L, "value");
		LuaScriptMgr.Push(L, obj.value);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_from(IntPtr L)
	{
		TweenSliderValue obj = GetSelf(L, "from");
		// Setters take the new value from slot 3 because slot 1 holds the object; Lua numbers
		// arrive as double and are narrowed to float.
		obj.from = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_to(IntPtr L)
	{
		TweenSliderValue obj = GetSelf(L, "to");
		obj.to = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_slider(IntPtr L)
	{
		TweenSliderValue obj = GetSelf(L, "slider");
		// The slider is fetched as a Unity object checked against UISlider.
		obj.slider = (UISlider)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISlider));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_value(IntPtr L)
	{
		TweenSliderValue obj = GetSelf(L, "value");
		obj.value = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetStartToCurrentValue(IntPtr L)
	{
		// Only the receiver is expected, because the C# method takes no arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		TweenSliderValue obj = (TweenSliderValue)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TweenSliderValue");
		obj.SetStartToCurrentValue();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEndToCurrentValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TweenSliderValue obj = (TweenSliderValue)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TweenSliderValue");
		obj.SetEndToCurrentValue();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLoopOnFinished(IntPtr L)
	{
		// Four slots are required: the receiver plus three numbers, which are passed to
		// SetLoopOnFinished in order.
		LuaScriptMgr.CheckArgsCount(L, 4);
		TweenSliderValue obj = (TweenSliderValue)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TweenSliderValue");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		obj.SetLoopOnFinished(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The `as` casts turn any value that is not a UnityEngine.Object into null, and the
		// comparison then uses Unity's overloaded == operator.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

}
