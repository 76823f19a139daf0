/*
 * Exposes RandomLop to Lua scripts. Register builds a table of C# callbacks and passes it to
 * LuaScriptMgr.RegisterLib under the Lua name "RandomLop". Each callback reads its arguments from
 * the Lua stack, forwards them to the RandomLop instance and pushes any result. The instance sits
 * at stack index 1 for method calls. Each callback returns the number of values it pushed.
 */
using LuaInterface;

public class RandomLopWrap
{
	public RandomLopWrap() { }

	private static System.Type classType = typeof(RandomLop);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("setSeed", setSeed),
			new LuaMethod("getIndex", getIndex),
			new LuaMethod("nextInt", nextInt),
			new LuaMethod("hit", hit),
			new LuaMethod("getCount", getCount),
			new LuaMethod("New", _CreateRandomLop),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]{
		};

		// No fields are exposed, and System.Object is given as the base type.
		LuaScriptMgr.RegisterLib(L, "RandomLop", typeof(RandomLop), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateRandomLop(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			RandomLop obj = new RandomLop();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 1)
		{
			// The cast truncates toward zero, so New(42.9) seeds with 42.
			long seed = (long)LuaScriptMgr.GetNumber(L, 1);
			RandomLop obj = new RandomLop(seed);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else {
			LuaDLL.luaL_error(L, "invalid arguments to method: RandomLop.New");
			return 0;
		}

	}


	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setSeed(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RandomLop obj = (RandomLop)LuaScriptMgr.GetNetObjectSelf(L, 1, "RandomLop");
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 2);
		obj.setSeed(arg0);
		// Returns 0 because nothing is pushed back to Lua.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getIndex(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RandomLop obj = (RandomLop)LuaScriptMgr.GetNetObjectSelf(L, 1, "RandomLop");
		int index =obj.getIndex();
		LuaScriptMgr.Push(L,index);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int nextInt(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// The count includes self, so 1 means the call has no argument and 2 means it has one.
		if (count == 1)
		{
			RandomLop obj = (RandomLop)LuaScriptMgr.GetNetObjectSelf(L, 1, "RandomLop");
			int number = obj.nextInt();
			LuaScriptMgr.Push(L, number);
			return 1;
		}
		else if (count == 2)
		{
			RandomLop obj = (RandomLop)LuaScriptMgr.GetNetObjectSelf(L, 1, "RandomLop");
			// A fractional Lua number is truncated, so 5.7 becomes 5.
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2); 
			int number = obj.nextInt(arg1);
			LuaScriptMgr.Push(L, number);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: RandomLop.nextInt");
			return 0;
		}

	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int hit(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RandomLop obj = (RandomLop)LuaScriptMgr.GetNetObjectSelf(L, 1, "RandomLop");
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2); 
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3); 
		bool result = obj.hit(arg1, arg2);
		LuaScriptMgr.Push(L, result);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getCount(System.IntPtr L)
	{
		// Three stack slots are expected here: self plus two integers.
		LuaScriptMgr.CheckArgsCount(L, 3);
		RandomLop obj = (RandomLop)LuaScriptMgr.GetNetObjectSelf(L, 1, "RandomLop");
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2); 
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3); 
		int result = obj.getCount(arg1, arg2);
		LuaScriptMgr.Push(L, result);
		return 1;
	}	

}
