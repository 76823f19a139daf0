using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public enum FarmLuaEventType
{
	HttpRequest,
	LET_ButtonOnClick,
	LET_DialogTweenCompleted,
}
