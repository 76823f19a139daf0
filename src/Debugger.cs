/*
 * Wraps Unity's formatted Debug logging so callers pass a format string and arguments at info,
 * warning or error level.
 */
using UnityEngine;

public static class Debugger {

	public static void Log(string str,params object[] args)
    {
        Debug.LogFormat(str,args);
    }

    public static void LogWarning(string str, params object[] args)
    {
        Debug.LogWarningFormat(str, args);
    }

    public static void LogError(string str,params object[] args)
    {
        Debug.LogErrorFormat(str, args);
    }
}
