// Stand-in for the ulua bridge: LuaInterface.LuaBase, a reference to a Lua value in the registry.
using System;

namespace LuaInterface
{
	public abstract class LuaBase : IDisposable
	{
		protected readonly LuaState state;
		int reference;

		protected LuaBase(int reference, LuaState state)
		{
			this.reference = reference;
			this.state = state;
		}

		/// <summary>
		/// True once released, and for every reference once its state is closed.
		/// </summary>
		public bool isDisposed()
		{
			return reference == 0 || state.closed;
		}

		public void Dispose()
		{
			if (!isDisposed())
			{
				LuaDLL.luaL_unref(state.L, LuaDLL.LUA_REGISTRYINDEX, reference);
			}
			reference = 0;
		}

		public void Push(IntPtr L)
		{
			if (isDisposed())
			{
				throw new LuaException("the Lua value is disposed");
			}
			LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, reference);
		}
	}
}
