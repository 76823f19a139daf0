/*
 * Routes log calls to UnityEngine.Debug with gating. Info and warning calls print only when
 * GameConfig.LogMode is on, and the loader variants also need GameConfig.LogLoader and print as
 * warnings. Error calls always print and also go to sendLogToServer under an "Error:" or
 * "ErrorObject:" title. Exception calls only print.
 */
using System;
using UnityEngine;

public class Debuger
{          
    public static void Log(object message)
    {
        if (GameConfig.LogMode)
        {
            Debug.Log(message);
        }
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        if (GameConfig.LogMode)
        {
            
            Debug.Log(message, context);
        }
    }

    public static void LogFormat(string format, params object[] args)
    {   
        if (GameConfig.LogMode)
        {
            Debug.LogFormat(format, args);
        }
    }

    public static void LogFormat(UnityEngine.Object context, string format, params object[] args)
    {
        if (GameConfig.LogMode)
        {
            Debug.LogFormat(context, format, args);
        }
    }

    public static void LogError(object message)
    {   
        Debug.LogError(message);
        // Convert.ToString turns a null message into an empty string instead of throwing.
        sendLogToServer("Error:", Convert.ToString(message));
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        Debug.LogError(message, context);
        sendLogToServer("ErrorObject:", Convert.ToString(message));
    }

    public static void LogErrorFormat(string format, params object[] args)
    {   
        Debug.LogErrorFormat(format, args);
        // The message is formatted a second time here because Debug.LogErrorFormat returns no
        // text.
        sendLogToServer("ErrorObject:", string.Format(format, args));
    }

    public static void LogException(Exception exception)
    {   
        Debug.LogException(exception);
    }

    public static void LogException(Exception exception, UnityEngine.Object context)
    {
        Debug.LogException(exception, context);
    }

    public static void LogWarning(object message)
    {   
        if (GameConfig.LogMode)
        {
            Debug.LogWarning(message);
        }
    }

    public static void LogLoader(object message)
    {
        if (GameConfig.LogLoader&& GameConfig.LogMode)
        {
            Debug.LogWarning(message);
        }
    }

    public static void LogLoaderFormat(string format, params object[] args)
    {
        if (GameConfig.LogLoader && GameConfig.LogMode)
        {
            Debug.LogWarningFormat(format, args);
        }
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (GameConfig.LogMode)
        {
            Debug.LogWarning(message, context);
        }
    }

    public static void LogWarningFormat(string format, params object[] args)
    {
        if (GameConfig.LogMode)
        {
            Debug.LogWarningFormat(format, args);
        }
    }

    public static void LogWarningFormat(UnityEngine.Object context, string format, params object[] args)
    {
        if (GameConfig.LogMode)
        {
            Debug.LogWarningFormat(context, format, args);
        }
    }

    public static void sendLogToServer(string title,string message)
    {
        // The Lua forward needs the game to be loaded and a Lua state to exist; if either is
        // missing, only the local step below runs.
        if(GameMain.loadedOK)
        {
            if(LuaScriptMgr.lua != null)
            {
                var luaFunc = LuaScriptMgr.lua.GetFunction("SendLogToServer");
                if(luaFunc != null)
                {
                    luaFunc.Call(title + message);
                }
            }
        }

        // This step runs for every error with the fixed code -1000, whether or not Lua received
        // it.
        FileManager.finishUserActionOneStep(-1000, message);
    }

 

}
