/*
 * Static profiler callback and time values for other code.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class LuaProfilerUtil
{
    public static Action luaProfile;
    public static float currentTime;
    public static float deltaTime;
}
