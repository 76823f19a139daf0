// Stand-in for the ulua bridge: LuaInterface.LuaCSFunction (only the members the game calls).
using System;

namespace LuaInterface
{
	public delegate int LuaCSFunction(IntPtr luaState);
}
