/* Stand-in for the game's native library "ulua" (libulua.so): the trampoline for C# functions. */
#include <lua.h>

typedef int (*cs_function)(lua_State *L);

/* Calls the C# function held as upvalue; a negative count means it left an error message on the
   stack, which is raised here, in C, so no Lua error ever unwinds managed frames. */
static int trampoline(lua_State *L)
{
	cs_function f = (cs_function)lua_touserdata(L, lua_upvalueindex(1));
	int n = f(L);
	if (n < 0)
		return lua_error(L);
	return n;
}

void ulua_pushcsfunction(lua_State *L, cs_function f)
{
	lua_pushlightuserdata(L, (void *)f);
	lua_pushcclosure(L, trampoline, 1);
}

/* The id of the CLR object behind the userdata at idx, or -1 if it is not one (its metatable lacks
   the ".clr" mark). */
int luanet_rawnetobj(lua_State *L, int idx)
{
	int *ud = (int *)lua_touserdata(L, idx);
	int id = -1;
	if (ud != NULL && lua_type(L, idx) == LUA_TUSERDATA && lua_getmetatable(L, idx))
	{
		lua_pushliteral(L, ".clr");
		lua_rawget(L, -2);
		if (lua_toboolean(L, -1))
			id = *ud;
		lua_pop(L, 2);
	}
	return id;
}
