// Stand-in for the ulua bridge: LuaInterface.LuaDLL (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
	public static class LuaDLL
	{
		public static int luaL_error(IntPtr luaState, string message) { throw new NotImplementedException(); }
		public static int lua_gettop(IntPtr luaState) { throw new NotImplementedException(); }
		public static void lua_settop(IntPtr luaState, int newTop) { throw new NotImplementedException(); }
		public static void lua_pop(IntPtr luaState, int amount) { throw new NotImplementedException(); }
		public static void lua_remove(IntPtr luaState, int index) { throw new NotImplementedException(); }
		public static LuaTypes lua_type(IntPtr luaState, int index) { throw new NotImplementedException(); }
		public static void lua_createtable(IntPtr luaState, int narr, int nrec) { throw new NotImplementedException(); }
		public static void lua_pushstring(IntPtr luaState, string str) { throw new NotImplementedException(); }
		public static void lua_pushvalue(IntPtr luaState, int index) { throw new NotImplementedException(); }
		public static void lua_pushboolean(IntPtr luaState, bool value) { throw new NotImplementedException(); }
		public static void lua_pushnumber(IntPtr luaState, double number) { throw new NotImplementedException(); }
		public static void lua_pushnil(IntPtr luaState) { throw new NotImplementedException(); }
		public static void lua_pushstdcallcfunction(IntPtr luaState, LuaCSFunction function) { throw new NotImplementedException(); }
		public static void lua_rawset(IntPtr luaState, int index) { throw new NotImplementedException(); }
		public static void lua_rawgeti(IntPtr luaState, int tableIndex, int index) { throw new NotImplementedException(); }
		public static string lua_tostring(IntPtr luaState, int index) { throw new NotImplementedException(); }
		public static double lua_tonumber(IntPtr luaState, int index) { throw new NotImplementedException(); }
		public static bool lua_toboolean(IntPtr luaState, int index) { throw new NotImplementedException(); }
		public static int luanet_rawnetobj(IntPtr luaState, int obj) { throw new NotImplementedException(); }
	}
}
