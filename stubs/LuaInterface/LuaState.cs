// Stand-in for the ulua bridge: LuaInterface.LuaState, one Lua 5.1 state with its translator.
using System;
using System.IO;
using System.Text;

namespace LuaInterface
{
	public class LuaState
	{
		public readonly IntPtr L;
		public readonly ObjectTranslator translator;
		internal bool closed;

		public LuaState()
		{
			L = LuaDLL.luaL_newstate();
			LuaDLL.luaL_openlibs(L);
			translator = new ObjectTranslator(this);
		}

		/// <summary>
		/// The function at a dotted global path, or null when there is none.
		/// </summary>
		public LuaFunction GetFunction(string fullPath)
		{
			int oldTop = LuaDLL.lua_gettop(L);
			LuaDLL.lua_pushvalue(L, LuaIndexes.LUA_GLOBALSINDEX);
			foreach (string name in fullPath.Split('.'))
			{
				if (LuaDLL.lua_type(L, -1) != LuaTypes.LUA_TTABLE)
				{
					LuaDLL.lua_settop(L, oldTop);
					return null;
				}
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_rawget(L, -2);
			}
			LuaFunction func = LuaDLL.lua_type(L, -1) == LuaTypes.LUA_TFUNCTION ? translator.GetFunction(L, -1) : null;
			LuaDLL.lua_settop(L, oldTop);
			return func;
		}

		public object[] DoString(string chunk)
		{
			return DoBuffer(Encoding.UTF8.GetBytes(chunk), "chunk");
		}

		public object[] DoFile(string fileName)
		{
			return DoBuffer(File.ReadAllBytes(fileName), "@" + fileName);
		}

		object[] DoBuffer(byte[] chunk, string name)
		{
			int oldTop = LuaDLL.lua_gettop(L);
			if (LuaDLL.luaL_loadbuffer(L, chunk, name) != 0 || LuaDLL.lua_pcall(L, 0, LuaDLL.LUA_MULTRET, 0) != 0)
			{
				string message = LuaDLL.lua_tostring(L, -1);
				LuaDLL.lua_settop(L, oldTop);
				throw new LuaException(message);
			}
			return translator.PopValues(L, oldTop);
		}

		public void Close()
		{
			if (!closed)
			{
				closed = true;
				LuaDLL.lua_close(L);
			}
		}
	}
}
