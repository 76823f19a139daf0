// Stand-in for the ulua bridge: LuaInterface.LuaTable (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaTable : LuaBase
	{
		public LuaTable(int reference, LuaState state) : base(reference, state) { }

		public ICollection Keys { get { return Collect(true); } }
		public ICollection Values { get { return Collect(false); } }

		/// <summary>
		/// Keys and Values walk the table in the same order, so their items pair up.
		/// </summary>
		List<object> Collect(bool keys)
		{
			IntPtr L = state.L;
			int oldTop = LuaDLL.lua_gettop(L);
			Push(L);
			LuaDLL.lua_pushnil(L);
			List<object> list = new List<object>();
			while (LuaDLL.lua_next(L, oldTop + 1) != 0)
			{
				list.Add(state.translator.GetVar(L, keys ? -2 : -1));
				LuaDLL.lua_pop(L, 1);
			}
			LuaDLL.lua_settop(L, oldTop);
			return list;
		}
	}
}
