// Stand-in for the ulua bridge: LuaInterface.LuaDLL over Debian's Lua 5.1 (liblua5.1.so.0) and the trampoline in libulua.so.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace LuaInterface
{
	/// <summary>
	/// A Lua error raised from C#; the wrapper around every C# function hands its message to Lua.
	/// </summary>
	public class LuaException : Exception
	{
		public LuaException(string message) : base(message) { }
	}

	public static class LuaDLL
	{
		const string LUA = "liblua5.1.so.0";
		const string ULUA = "ulua";
		public const int LUA_REGISTRYINDEX = -10000;
		public const int LUA_MULTRET = -1;

		/// <summary>
		/// Every function handed to native code stays referenced here for the life of the process.
		/// </summary>
		static readonly List<LuaCSFunction> keepAlive = new List<LuaCSFunction>();

		[DllImport(LUA)] public static extern IntPtr luaL_newstate();
		[DllImport(LUA)] public static extern void luaL_openlibs(IntPtr luaState);
		[DllImport(LUA)] public static extern void lua_close(IntPtr luaState);
		[DllImport(LUA)] public static extern int lua_gettop(IntPtr luaState);
		[DllImport(LUA)] public static extern void lua_settop(IntPtr luaState, int newTop);
		[DllImport(LUA)] public static extern void lua_pushvalue(IntPtr luaState, int index);
		[DllImport(LUA)] public static extern void lua_remove(IntPtr luaState, int index);
		[DllImport(LUA)] public static extern LuaTypes lua_type(IntPtr luaState, int index);
		[DllImport(LUA)] public static extern int lua_isnumber(IntPtr luaState, int index);
		[DllImport(LUA)] public static extern double lua_tonumber(IntPtr luaState, int index);
		[DllImport(LUA, EntryPoint = "lua_toboolean")] static extern int lua_tobool(IntPtr luaState, int index);
		[DllImport(LUA)] static extern IntPtr lua_tolstring(IntPtr luaState, int index, out UIntPtr len);
		[DllImport(LUA)] public static extern IntPtr lua_touserdata(IntPtr luaState, int index);
		[DllImport(LUA)] public static extern UIntPtr lua_objlen(IntPtr luaState, int index);
		[DllImport(LUA)] public static extern void lua_pushnil(IntPtr luaState);
		[DllImport(LUA)] public static extern void lua_pushnumber(IntPtr luaState, double number);
		[DllImport(LUA)] static extern void lua_pushlstring(IntPtr luaState, byte[] str, UIntPtr len);
		[DllImport(LUA, EntryPoint = "lua_pushboolean")] static extern void lua_pushbool(IntPtr luaState, int value);
		[DllImport(LUA)] public static extern void lua_pushlightuserdata(IntPtr luaState, IntPtr p);
		[DllImport(LUA)] public static extern void lua_rawget(IntPtr luaState, int index);
		[DllImport(LUA)] public static extern void lua_rawgeti(IntPtr luaState, int tableIndex, int index);
		[DllImport(LUA)] public static extern void lua_createtable(IntPtr luaState, int narr, int nrec);
		[DllImport(LUA)] public static extern IntPtr lua_newuserdata(IntPtr luaState, UIntPtr size);
		[DllImport(LUA)] public static extern void lua_rawset(IntPtr luaState, int index);
		[DllImport(LUA)] public static extern void lua_rawseti(IntPtr luaState, int tableIndex, int index);
		[DllImport(LUA)] public static extern int lua_setmetatable(IntPtr luaState, int index);
		[DllImport(LUA)] public static extern int lua_pcall(IntPtr luaState, int nArgs, int nResults, int errfunc);
		[DllImport(LUA)] public static extern int lua_next(IntPtr luaState, int index);
		[DllImport(LUA)] static extern int luaL_loadbuffer(IntPtr luaState, byte[] buff, UIntPtr size, string name);
		[DllImport(LUA)] public static extern int luaL_ref(IntPtr luaState, int t);
		[DllImport(LUA)] public static extern void luaL_unref(IntPtr luaState, int t, int reference);
		[DllImport(LUA)] static extern void luaL_where(IntPtr luaState, int level);
		[DllImport(ULUA)] static extern void ulua_pushcsfunction(IntPtr luaState, IntPtr function);
		[DllImport(ULUA)] public static extern int luanet_rawnetobj(IntPtr luaState, int obj);

		public static void lua_pop(IntPtr luaState, int amount)
		{
			lua_settop(luaState, -amount - 1);
		}

		public static void lua_pushboolean(IntPtr luaState, bool value)
		{
			lua_pushbool(luaState, value ? 1 : 0);
		}

		public static bool lua_toboolean(IntPtr luaState, int index)
		{
			return lua_tobool(luaState, index) != 0;
		}

		public static void lua_pushstring(IntPtr luaState, string str)
		{
			if (str == null)
			{
				lua_pushnil(luaState);
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(str);
			lua_pushlstring(luaState, bytes, (UIntPtr)bytes.Length);
		}

		/// <summary>
		/// Like the C macro, a number is converted to a string in place; anything else gives null.
		/// </summary>
		public static string lua_tostring(IntPtr luaState, int index)
		{
			UIntPtr len;
			IntPtr p = lua_tolstring(luaState, index, out len);
			if (p == IntPtr.Zero)
			{
				return null;
			}
			byte[] bytes = new byte[(int)len];
			Marshal.Copy(p, bytes, 0, bytes.Length);
			return Encoding.UTF8.GetString(bytes);
		}

		public static int luaL_loadbuffer(IntPtr luaState, byte[] buff, string name)
		{
			return luaL_loadbuffer(luaState, buff, (UIntPtr)buff.Length, name);
		}

		/// <summary>
		/// Pushes a C# function through the trampoline in libulua.so: an exception inside it becomes
		/// a negative count, on which the trampoline raises the message as a Lua error from C.
		/// </summary>
		public static void lua_pushstdcallcfunction(IntPtr luaState, LuaCSFunction function)
		{
			LuaCSFunction safe = L =>
			{
				try
				{
					return function(L);
				}
				catch (Exception e)
				{
					lua_pushstring(L, e is LuaException ? e.Message : where(L) + e.Message);
					return -1;
				}
			};
			lock (keepAlive)
			{
				keepAlive.Add(safe);
			}
			ulua_pushcsfunction(luaState, Marshal.GetFunctionPointerForDelegate(safe));
		}

		static string where(IntPtr luaState)
		{
			luaL_where(luaState, 1);
			string s = lua_tostring(luaState, -1);
			lua_pop(luaState, 1);
			return s;
		}

		/// <summary>
		/// Pushes the message with its position and throws; it never returns. The wrapper around the
		/// running C# function turns the exception into the Lua error.
		/// </summary>
		public static int luaL_error(IntPtr luaState, string message)
		{
			string text = where(luaState) + message;
			lua_pushstring(luaState, text);
			throw new LuaException(text);
		}
	}
}
