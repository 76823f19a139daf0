// Stand-in for the ulua bridge: LuaInterface.LuaIndexes (only the members the game calls).

namespace LuaInterface
{
	public class LuaIndexes
	{
		public static int LUA_GLOBALSINDEX = -10002;
	}
}
