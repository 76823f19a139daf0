/*
 * Keeps a static string-to-string table. Setting a key that already exists logs its old and new
 * values and replaces it. Reading a missing key logs a warning and returns string.Empty.
 */
using UnityEngine; 
using System.Collections.Generic;	
using LuaInterface;

public class HCGlobal {

    static Dictionary<string, string> s_GlobalTable = new Dictionary<string, string>();

    /// <summary>
    /// 设置一个Lua的全局变量
    /// </summary>
    public static void setGlobalValue(string key, string value)
    {
        string oldVal;
        if (s_GlobalTable.TryGetValue(key, out oldVal))
        {
            Debuger.LogWarningFormat("GlobalTable has contanis key :{0}", key);
            Debuger.LogWarningFormat("key:{0} value:{1}", key, oldVal);           
            Debuger.LogWarningFormat("key:{0} new value:{1}", key, value);
            s_GlobalTable.Remove(key);
        }

        s_GlobalTable.Add(key, value);
    }

    public static string getGlobalValue(string key)
    {
        string val;
        if (s_GlobalTable.TryGetValue(key, out val))
        {
            return val; 
        }

        Debuger.LogWarningFormat("GlobalTable not contains key:{0}", key);
        return string.Empty;
    }
}
