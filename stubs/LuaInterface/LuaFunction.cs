// Stand-in for the ulua bridge: LuaInterface.LuaFunction (only the members the game calls).
using System;

namespace LuaInterface
{
	public class LuaFunction : LuaBase
	{
		public LuaFunction(int reference, LuaState state) : base(reference, state) { }

		/// <summary>
		/// Calls the function in protected mode with each argument pushed by its runtime type and
		/// returns its results; a Lua error comes back as a LuaException.
		/// </summary>
		public object[] Call(params object[] args)
		{
			IntPtr L = state.L;
			int oldTop = LuaDLL.lua_gettop(L);
			Push(L);
			int count = args == null ? 0 : args.Length;
			for (int i = 0; i < count; i++)
			{
				state.translator.PushVar(L, args[i]);
			}
			if (LuaDLL.lua_pcall(L, count, LuaDLL.LUA_MULTRET, 0) != 0)
			{
				string message = LuaDLL.lua_tostring(L, -1);
				LuaDLL.lua_settop(L, oldTop);
				throw new LuaException(message);
			}
			return state.translator.PopValues(L, oldTop);
		}

		public void Release()
		{
			Dispose();
		}
	}
}
