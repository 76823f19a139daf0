// Script event ids sent as the first argument of LuaScriptMgr.SendEventToLua; kept in a range that no EventCode uses.
public enum FarmLuaEventType
{
	HttpRequest = -500,
	LET_ButtonOnClick = -501,
	LET_DialogTweenCompleted = -502,
}
