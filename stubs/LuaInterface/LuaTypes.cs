// Stand-in for the ulua bridge: LuaInterface.LuaTypes (only the members the game calls).

namespace LuaInterface
{
	public enum LuaTypes
	{
		LUA_TNIL = 0,
		LUA_TBOOLEAN = 1,
		LUA_TLIGHTUSERDATA = 2,
		LUA_TNUMBER = 3,
		LUA_TSTRING = 4,
		LUA_TTABLE = 5,
		LUA_TFUNCTION = 6,
		LUA_TUSERDATA = 7,
	}
}
