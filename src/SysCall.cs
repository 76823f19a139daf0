/*
 * Exposes C# helpers to Lua as functions in a global table named "cs". The public registerFunc
 * stores the state and translator, queues each callback with its Lua name in two parallel lists,
 * builds the table in one pass and then empties the lists. Each callback reads its arguments from
 * stack slots of the luaState it receives, pushes its results, and returns how many it pushed,
 * which Lua takes as the call's results. CS_LoadFile and CS_PackageFileFindFile return a pinned
 * GCHandle with each buffer, and that handle stays allocated until Lua passes it to
 * CS_FreeGCHandle.
 */
using UnityEngine;
using LuaInterface;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;

public class SysCall
{
    private static int tableIndex;

    /// <summary>
    /// Set once at registration, which builds the "cs" table on L. The callbacks read and push on
    /// the luaState they receive, which differs from L when a coroutine calls them.
    /// </summary>
    static ObjectTranslator translator = null;
    static IntPtr L = IntPtr.Zero;

    /// <summary>
    /// Parallel lists: the delegate at index i is published under the name at the same index. They
    /// hold entries only while registerFunc(IntPtr, ObjectTranslator) runs and are cleared once the
    /// "cs" table is built.
    /// </summary>
    static List<LuaCSFunction> luaFuncList = new List<LuaCSFunction>();
    static List<string> luaFuncNameList = new List<string>();

    public static void registerFunc(IntPtr _L, ObjectTranslator _translator)
    {
        translator = _translator;
        L = _L;
        // Names must be distinct, because a later rawset under the same name would overwrite the
        // earlier function in the table.
        registerFunc(CS_IsNull, "IsNull");
        registerFunc(CS_ArrayToTable, "ArrayToTable");
        registerFunc(CS_PackTable, "PackTable");
        registerFunc(CS_TableToArray, "TableToArray");
        registerFunc(CS_TransformTableToArray, "TransformTableToArray");
        registerFunc(CS_GetUICameraMain, "GetUICameraMain");
        registerFunc(CS_Raycast, "Raycast");
        registerFunc(CS_GetAppPath, "GetAppPath");
        registerFunc(CS_GetCachePath, "GetCachePath");
        registerFunc(CS_GetCurrentPlatform, "GetCurrentPlatform");
        registerFunc(CS_EnumValue, "EnumValue");
        registerFunc(CS_GetGameObjectSize, "GetGameObjectSize");

        registerFunc(CS_ComputeValue, "ComputeValue");
        registerFunc(CS_TableToHashTable, "TableToHashTable");
        registerFunc(CS_LoadFileToString, "LoadFileToString");
        registerFunc(CS_SaveStringToFile, "SaveStringToFile");
        registerFunc(CS_GetGlobalString, "GetGlobalString");
        registerFunc(CS_SetGlobalString, "SetGlobalString");
        registerFunc(CS_AddLuaComponent, "AddLuaComponent");
        registerFunc(CS_GetLuaComponentInChildren, "GetLuaComponentInChildren");
        registerFunc(CS_GetLuaComponentsInChildren, "GetLuaComponentsInChildren");
        registerFunc(CS_GetLuaComponent, "GetLuaComponent");
        registerFunc(CS_GetLuaComponents, "GetLuaComponents");
        registerFunc(CS_GetCsComponent, "GetCsComponent");

        registerFunc(GetTimeOfDay, "GetTimeOfDay");
        registerFunc(NewGUID, "NewGUID");

        registerFunc(CS_PackageFileFindFile, "PackageFileFindFile");
        registerFunc(CS_FreeGCHandle, "FreeGCHandle");


        registerFunc(CS_LoadFile, "LoadFile");


        registerFunc(CS_GetOpenUITweens, "GetOpenUITweens");
        registerFunc(CS_GetUITweens, "GetUITweens");
        int funcCount = luaFuncList.Count;
        // The stack starts as [T], a new table. After the name "cs" and a copy of T are pushed,
        // rawset on the globals pops that pair and leaves T on top, so T can still be filled.
        LuaDLL.lua_createtable(L, funcCount, 0);
        LuaDLL.lua_pushstring(L, "cs");
        LuaDLL.lua_pushvalue(L, -2);
        LuaDLL.lua_rawset(L, LuaIndexes.LUA_GLOBALSINDEX);

        for (int i = 0; i < funcCount; i++)
        {
            // Each pass pushes a name and a function, which puts T at -3. rawset then pops both,
            // so T returns to the top for the next pass.
            LuaDLL.lua_pushstring(L, luaFuncNameList[i]);
            LuaDLL.lua_pushstdcallcfunction(L, luaFuncList[i]);
            LuaDLL.lua_rawset(L, -3);
        }
        // settop(0) drops T from the stack, but the table stays reachable through the global "cs".
        // Clearing the lists means a repeated registration starts from empty.
        luaFuncNameList.Clear();
        luaFuncList.Clear();
        LuaDLL.lua_settop(L, 0);
    }
    /// <summary>
    /// Only queues the pair. Nothing reaches Lua until the loop in the public overload runs.
    /// </summary>
    static void registerFunc(LuaCSFunction csFunc, string luaFuncName)
    {
        luaFuncList.Add(csFunc);
        luaFuncNameList.Add(luaFuncName);
    }


    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int NewGUID(IntPtr luaState)
    {
        // Guid.ToString() gives the 36-character hyphenated form, for example
        // "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx".
        string guid = Guid.NewGuid().ToString();
        LuaScriptMgr.Push(luaState, guid);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetTimeOfDay(IntPtr luaState)
    {
        // Local time since midnight as a TimeSpan string, for example "13:05:07.1234567", not a
        // full date.
        string time = DateTime.Now.TimeOfDay.ToString();
        LuaScriptMgr.Push(luaState, time);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetAppPath(IntPtr luaState)
    {
        string appPath = GameConfig.dataPath;
        LuaScriptMgr.Push(luaState, appPath);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetCachePath(IntPtr luaState)
    {
        string cachePath = GameConfig.cachePath;
        LuaScriptMgr.Push(luaState, cachePath);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CS_IsNull(IntPtr luaState)
    {
        // Lua nil, numbers, strings and tables all skip the lookup and report true.
        object obj = null;
        LuaTypes type = LuaDLL.lua_type(luaState, 1);
        if (type == LuaTypes.LUA_TUSERDATA)
        {
            // -1 marks a userdata that the translator did not create, so it is treated like a
            // missing object.
            int udata = LuaDLL.luanet_rawnetobj(luaState, 1);
            if (udata != -1)
            {
                translator.objects.TryGetValue(udata, out obj);
            }
        }
        if (obj == null)
        {
            LuaDLL.lua_pushboolean(luaState, true);
        }
        else if (obj.ToString() == "null")
        {
            LuaDLL.lua_pushboolean(luaState, true);
        }
        else
        {
            LuaDLL.lua_pushboolean(luaState, false);
        }
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CS_ArrayToTable(IntPtr luaState)
	{
		// The elements come back as separate results, not as a table; Lua can wrap the call in
		// braces to collect them. Types are compared exactly, so a Transform[] does not take the
		// Component[] branch, and any unlisted array type returns no results.
		object obj = LuaScriptMgr.GetLuaObject(luaState, 1);
		Type type = obj.GetType();
		int count = 0;
		if (type == typeof(int[]))
		{
			int[] ints = (int[])obj;
			count = ints.Length;
			for (int i = 0; i < count; i++)
			{
				LuaScriptMgr.Push(luaState, ints[i]);
			}
		}
		else if (type == typeof(string[]))
		{
			string[] strings = (string[])obj;
			count = strings.Length;
			for (int i = 0; i < count; i++)
			{
				LuaScriptMgr.Push(luaState, strings[i]);
			}
		}
		else if (type == typeof(Vector3[]))
		{
			Vector3[] vectors = (Vector3[])obj;
			count = vectors.Length;
			for (int i = 0; i < count; i++)
			{
                // Pushes a fresh Vector3 built from the element's components.
                Vector3 vector3 = new Vector3(vectors[i].x, vectors[i].y, vectors[i].z);
				LuaScriptMgr.Push(luaState, vector3);
			}
		}
		else if (type == typeof(float[]))
		{
			float[] floats = (float[])obj;
			count = floats.Length;
			for (int i = 0; i < count; i++)
			{
				LuaScriptMgr.Push(luaState, floats[i]);
			}
		}
		else if (type == typeof(AnimatorClipInfo[]))
		{
			AnimatorClipInfo[] clipInfos = (AnimatorClipInfo[])obj;
			count = clipInfos.Length;
			for (int i = 0; i < count; i++)
			{
				LuaScriptMgr.PushObject(luaState, clipInfos[i]);
			}
		}
		else if (type == typeof(Component[]))
		{
			Component[] components = (Component[])obj;
			count = components.Length;
			for (int i = 0; i < count; i++)
			{
				// The cast picks the UnityEngine.Object overload of Push for each component.
				LuaScriptMgr.Push(luaState, (UnityEngine.Object)components[i]);
			}
		}
		else if (type == typeof(UnityEngine.Object[]))
		{
			UnityEngine.Object[] objects = (UnityEngine.Object[])obj;
			count = objects.Length;
			for (int i = 0; i < count; i++)
			{
				LuaScriptMgr.Push(luaState, objects[i]);
			}
		}
		return count;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CS_ComputeValue(IntPtr luaState)
    {
        string expression = LuaScriptMgr.GetString(luaState,1);
        // Arg 1 is an expression string. The result is pushed as a Lua number.
        double result = MathUtil.Calucate(expression);
        LuaScriptMgr.Push(luaState, result);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CS_GetGameObjectSize(IntPtr luaState)
    {
        GameObject go = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        // Searches go and its children and uses the first SkinnedMeshRenderer found. Its bounds
        // are world-space, so the size includes scale.
        SkinnedMeshRenderer mr = go.GetComponentInChildren<SkinnedMeshRenderer>();
        if (mr != null)
        {
            Vector3 size = mr.bounds.size;
            LuaScriptMgr.Push(luaState, size.x);
            LuaScriptMgr.Push(luaState, size.y);
            LuaScriptMgr.Push(luaState, size.z);
            return 3;
        }
        else
        {
            // Returns (-1000, -1000, -1000) as a marker when no skinned renderer exists. The
            // caller still always gets three numbers.
            LuaScriptMgr.Push(luaState, -1000);
            LuaScriptMgr.Push(luaState, -1000);
            LuaScriptMgr.Push(luaState, -1000);
            return 3;
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CS_GetUICameraMain(IntPtr luaState)
    {
        LuaScriptMgr.PushObject(luaState, UICamera.mainCamera);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CS_Raycast(IntPtr luaState)
    {
        // Args: layer name, camera, maximum ray distance.
        string layerName = LuaScriptMgr.GetString(luaState, 1);
        Camera cam = LuaScriptMgr.GetNetObject<Camera>(luaState, 2);
        float rayDis = (float)LuaScriptMgr.GetNumber(luaState, 3);
        Ray ray = new Ray();
        RaycastHit hit = new RaycastHit();
        bool isHit = false;
        // An unknown layer name gives NameToLayer -1, and C# masks the shift count, so 1 << -1
        // equals 1 << 31.
        LayerMask mask = (LayerMask)(1 << LayerMask.NameToLayer(layerName));
        // The ray comes from the first touch and reaches rayDis; with no finger down it is a miss.
        Vector2 pos = Input.touchCount > 0 ? Input.GetTouch(0).position : new Vector2();
        ray = cam.ScreenPointToRay(new Vector3(pos.x, pos.y,0));
        if (Input.touchCount > 0 && Physics.Raycast(ray, out hit, rayDis, mask.value))
        {
            isHit = true;
        }
        LuaScriptMgr.Push(luaState, isHit);
        // The hit struct is pushed on a miss too, as a default RaycastHit. Callers should test the
        // boolean first.
        LuaScriptMgr.PushObject(luaState, hit);
        return 2;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CS_PackTable(IntPtr luaState)
    {
        // Keeps only the string arguments, in order, in a new table. For example, PackTable("a",
        // 5, "b") returns {"a", "b"}.
        int argc = LuaDLL.lua_gettop(luaState);
        // The table is pushed above the arguments. Each pass inspects slot 1 and then removes it,
        // shifting the rest down, so after argc passes only the table is left.
        LuaDLL.lua_createtable(luaState, argc, 0);
        int idx = 1;
        for (int k = 0; k < argc; k++)
        {
            if (LuaDLL.lua_type(luaState, 1) == LuaTypes.LUA_TSTRING)
            {
                LuaDLL.lua_pushnumber(luaState, idx);
                LuaDLL.lua_pushvalue(luaState, 1);
                LuaDLL.lua_rawset(luaState, -3);
                // idx counts only the strings kept, so the table has no holes.
                idx++;
            }
            LuaDLL.lua_remove(luaState, 1);
        }
        return 1;
    }


    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CS_TableToArray(IntPtr luaState)
    {

        // Walks t[1], t[2], ... and stops at the first element that is neither a string nor a
        // userdata; a nil ends it as well. For example, {"a", obj, 3, "b"} yields ["a", obj].
        if (LuaDLL.lua_type(luaState, 1) == LuaTypes.LUA_TTABLE)
        {
            List<object> objList = new List<object>();
            bool done = false;
            int tbIndex = 1;
            while (!done)
            {
                LuaDLL.lua_rawgeti(luaState, 1, tbIndex);
                // rawgeti pushes the element to slot 2, which holds only while the table is the
                // sole argument.
                LuaTypes type = LuaDLL.lua_type(luaState, 2);
                if (LuaTypes.LUA_TSTRING == type)
                {
                    objList.Add(LuaDLL.lua_tostring(luaState, 2));
                }
                else if (LuaTypes.LUA_TUSERDATA == type)
                {
                    object obj = LuaScriptMgr.GetNetObject<object>(luaState, 2);
                    objList.Add(obj);
                }
                else
                {
                    done = true;
                }
                LuaDLL.lua_pop(luaState, 1);
                tbIndex++;
            }
           // The stack is emptied before the result is pushed, so only the array or nil is
           // returned.
           LuaDLL.lua_settop(luaState, 0);
            if (objList.Count > 0)
            {
                object[] objArray = objList.ToArray();
                LuaScriptMgr.PushVarObject(luaState, objArray);
            }
            else
            {
                LuaDLL.lua_pushnil(luaState);
            }

        }
        return 1;
    }
 
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CS_TransformTableToArray(IntPtr luaState)
	{
		// Uses the same walk as CS_TableToArray. Afterwards, every collected item is converted to
		// Transform.
		if (LuaDLL.lua_type(luaState, 1) == LuaTypes.LUA_TTABLE)
		{
			List<object> list = new List<object>();
			bool done = false;
			int tableIndex = 1;
			while (!done)
			{
				LuaDLL.lua_rawgeti(luaState, 1, tableIndex);
				LuaTypes luaTypes = LuaDLL.lua_type(luaState, 2);
				if (LuaTypes.LUA_TSTRING == luaTypes)
				{
					list.Add(LuaDLL.lua_tostring(luaState, 2));
				}
				else if (LuaTypes.LUA_TUSERDATA == luaTypes)
				{
					object netObject = LuaScriptMgr.GetNetObject<object>(luaState, 2);
					list.Add(netObject);
				}
				else
				{
					done = true;
				}
				LuaDLL.lua_pop(luaState, 1);
				tableIndex++;
			}
			LuaDLL.lua_settop(luaState, 0);
			if (list.Count > 0)
			{
				object[] objArray = list.ToArray();
				Transform[] transforms = new Transform[objArray.Length];
                for (int i = 0; i < objArray.Length; i++)
                {
                    // The as cast turns items that are not Transforms, such as strings, into null
                    // entries at the same index instead of dropping them.
                    transforms[i] = objArray[i] as Transform;
                }
				LuaScriptMgr.PushVarObject(luaState, transforms);
			}
			else
			{
				LuaDLL.lua_pushnil(luaState);
			}
		}
		return 1;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetCurrentPlatform(IntPtr luaState)
    {
        // The integer value of the RuntimePlatform enum.
        int platform = (int)Application.platform;
        LuaScriptMgr.Push(luaState, platform);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_EnumValue(IntPtr luaState)
    {
        object obj = LuaScriptMgr.GetLuaObject(luaState, 1);
        // Any enum type has System.Enum as its base type. The unboxing to int succeeds only for
        // enums whose underlying type is int. Non-enums give -1.
        if (obj.GetType().BaseType == typeof(Enum))
        {
            int v = (int)obj;
            LuaScriptMgr.Push(luaState, v);
        }
        else
        {
            LuaScriptMgr.Push(luaState, -1);
        }
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_TableToHashTable(IntPtr luaState)
    {
        if (LuaDLL.lua_type(luaState, 1) == LuaTypes.LUA_TTABLE)
        {
            // Keys and values are copied in two separate passes and paired by position, which
            // relies on both enumerations walking the table in the same order.
            LuaTable table = translator.getTable(luaState, 1);
            List<object> keys = new List<object>();
            List<object> values = new List<object>();
            foreach (object key in table.Keys)
            {
                keys.Add(key);
            }
            foreach (object value in table.Values)
            {
                values.Add(value);
            }
            // The LuaTable reference is released once both lists are copied; the Hashtable holds
            // only the copied values.
            table.Dispose();

            if (keys.Count != values.Count)
            {
                // On a count mismatch the error is logged and the call returns no result.
                Debuger.LogError("LuaTable don't match hashTable formater");
                return 0;
            }

            Hashtable hashTable = new Hashtable();
            for (int i = 0; i < keys.Count; i++)
            {
                hashTable.Add(keys[i], values[i]);
            }

            LuaScriptMgr.PushObject(luaState, hashTable);
           
        }
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_LoadFileToString(IntPtr luaState)
    {
        string result = null;
        string path = LuaScriptMgr.GetString(luaState, 1);
        // A missing file returns nil. Otherwise the whole file is decoded as UTF-8.
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            if (bytes != null)
            {
                result = System.Text.Encoding.UTF8.GetString(bytes);
                LuaScriptMgr.Push(luaState, result);
            }
            else
            {
                LuaDLL.lua_pushnil(luaState);
            }
        }
        else
        {
            LuaDLL.lua_pushnil(luaState);
        }
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_SaveStringToFile(IntPtr luaState)
    {
        string path = LuaScriptMgr.GetString(luaState, 1);
        string content = LuaScriptMgr.GetString(luaState, 2);
        // Encoding.UTF8.GetBytes writes no byte-order mark. WriteAllBytes creates the file or
        // replaces its contents.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(content);
        File.WriteAllBytes(path, bytes);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetGlobalString(IntPtr luaState)
    {
        string key = LuaScriptMgr.GetString(luaState, 1);
        // Reads and writes key/value strings through HCGlobal's getGlobalValue and setGlobalValue.
        string v = HCGlobal.getGlobalValue(key);
        LuaScriptMgr.Push(luaState, v);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_SetGlobalString(IntPtr luaState)
    {
        string key = LuaScriptMgr.GetString(luaState, 1);
        string v = LuaScriptMgr.GetString(luaState, 2);
         HCGlobal.setGlobalValue(key,v);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_AddLuaComponent(IntPtr luaState)
    {
        GameObject go = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        string typeName = LuaScriptMgr.GetString(luaState, 2);
        // Destroys at most one component, the first one whose luaScript equals typeName exactly.
        // Unity defers Destroy to the end of the frame, so the old component still exists while
        // the new one is added.
        LuaComponent[] luaComponents = go.GetComponents<LuaComponent>();
        for (int i = 0; i < luaComponents.Length; i++ )
        {
            if (luaComponents[i].luaScript == typeName)
            {
                GameObject.Destroy(luaComponents[i]);
                break;
            }
        }
        // PreLuaScript is a static on LuaComponent and is assigned right before AddComponent and
        // the explicit Awake call.
        LuaComponent.PreLuaScript = typeName;
        LuaComponent lc = go.AddComponent<LuaComponent>();
        lc.Awake();
        // luaComponentObject is numeric, as its use in List<double> elsewhere shows. That number
        // is what Lua receives, not the component.
        LuaScriptMgr.Push(luaState, lc.luaComponentObject);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetLuaComponentInChildren(IntPtr luaState)
    {
        GameObject go = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        LuaComponent lc =  go.GetComponentInChildren<LuaComponent>();
        string typeName = LuaScriptMgr.GetString(luaState, 2);
        // Matches by name prefix, so "UI" also matches "UIMain". Only the first LuaComponent found
        // is checked, and nothing is returned when there is none.
        if (lc != null && lc.luaFullTypeName.StartsWith(typeName))
        {
            // Awake is called before luaComponentObject is read, as in each lookup below.
            lc.Awake();
            LuaScriptMgr.Push(luaState, lc.luaComponentObject);
            return 1;
        }
        else
        {
            return 0;
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetLuaComponentsInChildren(IntPtr luaState)
    {
        GameObject go = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        // Without includeInactive, GetComponentsInChildren returns only components on active
        // objects, starting with go itself. Matching uses a name prefix, as in
        // CS_GetLuaComponentInChildren.
        LuaComponent[] luaComponents = go.GetComponentsInChildren<LuaComponent>();
        string typeName = LuaScriptMgr.GetString(luaState, 2);
        // Matches are gathered first and then pushed, so the return count equals the number of
        // matches. No match returns no results.
        List<double> list = new List<double>();
        for (int i = 0; i < luaComponents.Length; i++)
        {
            LuaComponent lc = luaComponents[i];
            if (lc.luaFullTypeName.StartsWith(typeName))
            {
                lc.Awake();
                list.Add(lc.luaComponentObject);
            }
        }
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            LuaScriptMgr.Push(luaState, list[i]);
        }
        return count;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetLuaComponents(IntPtr luaState)
    {
        GameObject go = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        // Same as the InChildren variant, but only components on go itself are searched.
        LuaComponent[] luaComponents = go.GetComponents<LuaComponent>();
        string typeName = LuaScriptMgr.GetString(luaState, 2);
        List<double> list = new List<double>();
        for (int i = 0; i < luaComponents.Length; i++)
        {
            LuaComponent lc = luaComponents[i];
            if (lc.luaFullTypeName.StartsWith(typeName))
            {
                lc.Awake();
                list.Add(lc.luaComponentObject);
            }
        }
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            LuaScriptMgr.Push(luaState, list[i]);
        }
        return count;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetLuaComponent(IntPtr luaState)
    {
        GameObject go = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        string typeName = LuaScriptMgr.GetString(luaState, 2);
        LuaComponent lc = null;
        // With a non-empty name, only the first LuaComponent on go is tested by prefix. With an
        // empty name, the first LuaComponent is taken, falling back to UIBase, which this
        // assignment shows derives from LuaComponent.
        if (typeName.Length > 0)
        {
            LuaComponent[] luaComponents = go.GetComponents<LuaComponent>();
            if(luaComponents.Length > 0 && luaComponents[0].luaFullTypeName.StartsWith(typeName))
            {
                lc = luaComponents[0];
            }
        }
        else
        {
            lc = go.GetComponent<LuaComponent>();
            if (lc == null)
            {
                lc = go.GetComponent<UIBase>();
            }
        }
        if (lc != null)
        {
            lc.Awake();
            LuaScriptMgr.Push(luaState, lc.luaComponentObject);
            return 1;
        }
        else
        {
            return 0;
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetCsComponent(IntPtr luaState)
    {
        // Chooses the component by the same rules as CS_GetLuaComponent, but pushes the component
        // itself as a UnityEngine.Object instead of its numeric luaComponentObject.
        GameObject go = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        string typeName = LuaScriptMgr.GetString(luaState, 2);
        LuaComponent lc = null;
        if (typeName.Length > 0)
        {
            LuaComponent[] luaComponents = go.GetComponents<LuaComponent>();
            if (luaComponents.Length > 0 && luaComponents[0].luaFullTypeName.StartsWith(typeName))
            {
                lc = luaComponents[0];
            }
        }
        else
        {
            lc = go.GetComponent<LuaComponent>();
            if (lc == null)
            {
                lc = go.GetComponent<UIBase>();
            }
        }
        if (lc != null)
        {
            lc.Awake();
            LuaScriptMgr.Push(luaState, (UnityEngine.Object)lc);
            return 1;
        }
        else
        {
            return 0;
        }
    }
     
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_PackageFileFindFile(IntPtr luaState)
    {
        PackageFile packageFile = LuaScriptMgr.GetNetObject<PackageFile>(luaState, 1);
        string filename = LuaScriptMgr.GetString(luaState, 2);
        // A null result returns nothing. On success there are three results: a pointer to the
        // pinned bytes, their length, and the GCHandle.
        byte[] bytes = packageFile.FindFile(filename);
        if (bytes != null)
        {
            // The pinned handle keeps the array alive at a fixed address, so the pointer stays
            // valid in Lua until the handle reaches CS_FreeGCHandle.
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            IntPtr intPtr = handle.AddrOfPinnedObject();
            LuaScriptMgr.Push(luaState, intPtr);
            LuaScriptMgr.Push(luaState, bytes.Length);
            LuaScriptMgr.PushObject(luaState, handle);
            return 3;
        }
        else
        {
            return 0;
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_FreeGCHandle(IntPtr luaState)
    {
        // Handles returned by CS_LoadFile and CS_PackageFileFindFile come back here. IsAllocated
        // lets a handle that holds no allocation pass without a Free call.
        GCHandle handle = LuaScriptMgr.GetNetObject<GCHandle>(luaState, 1);
        if (handle.IsAllocated)
        {
            handle.Free();
        }
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_LoadFile(IntPtr luaState)
    {
        string file = LuaScriptMgr.GetString(luaState, 1);
        // A copy under the cache path takes precedence over the packaged file of the same relative
        // name.
        string cacheFile = GameConfig.cachePath + file;
        byte[] bytes;
        if (File.Exists(cacheFile))
        {
            bytes = File.ReadAllBytes(cacheFile);
        }
        else
        {
            string innerFile = GameConfig.dataPathWWW + file;
            if (!innerFile.Contains("://"))
            {
                innerFile = "jar:file://" + innerFile;
            }
            if (innerFile.StartsWith("jar:file://"))
            {
                Debuger.LogFormat("innerFile={0}",innerFile);
                int keywordIndex = innerFile.IndexOf("!");
                string apkPath = innerFile.Substring("jar:file://".Length, keywordIndex - "jar:file://".Length);
                string inApkPath = innerFile.Substring(keywordIndex + 2);
                Debuger.LogFormat("apkPath={0} ,inApkPath={1}",apkPath,inApkPath);
                bytes = LZMA.LoadFileFromAPK(apkPath, inApkPath);
            }
            else
            {
                bytes = File.ReadAllBytes(innerFile);
            }
        }
        if (bytes != null)
        {
            // The results match CS_PackageFileFindFile: pointer, length and a handle that must be
            // freed through CS_FreeGCHandle.
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            IntPtr intPtr = handle.AddrOfPinnedObject();
            LuaScriptMgr.Push(luaState, intPtr);
            LuaScriptMgr.Push(luaState, bytes.Length);
            LuaScriptMgr.PushObject(luaState, handle);
            return 3;
        }
        else
        {
            return 0;
        }
    }



    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetOpenUITweens(IntPtr luaState)
    {
        GameObject go = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        // A null object or one without UIBase returns no results.
        UIBase ui = go != null ? go.GetComponent<UIBase>() : null;
        if (ui != null)
        {
            List<UITweener> tweens = ui.openTweens;
            int count = tweens.Count;
            int retCount = 0;
            for (int i = 0; i < count; i++)
            {
                // Only tweens whose GameObject is active in the hierarchy are returned, each as a
                // separate result.
                if (tweens[i].gameObject.activeInHierarchy)
                {
                    LuaScriptMgr.Push(luaState, (UnityEngine.Object)tweens[i]);
                    retCount++;
                }
            }
            return retCount;
        }
        else
        {
            return 0;
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CS_GetUITweens(IntPtr luaState)
    {
        GameObject go = LuaScriptMgr.GetNetObject<GameObject>(luaState, 1);
        int effect = (int)LuaScriptMgr.GetNumber(luaState, 2);
        if (go != null)
        {
            List<UITweener> tweens = new List<UITweener>();
            // The true argument includes inactive children in the search, but the second loop
            // keeps only tweens that are active in the hierarchy.
            UITweener[] allTweens = go.GetComponentsInChildren<UITweener>(true);
            // The Lua value is offset by 2 before comparison. For example, effect 1 selects tweens
            // whose uiEffect converts to 3.
            effect += 2;
            for (int i = 0; i < allTweens.Length; i++)
            {
                if ((int)allTweens[i].uiEffect == effect)
                {
                    tweens.Add(allTweens[i]);
                }
            }
            int count = tweens.Count;
            int retCount = 0;
            for (int i = 0; i < count; i++)
            {
                if (tweens[i].gameObject.activeInHierarchy)
                {
                    LuaScriptMgr.Push(luaState, (UnityEngine.Object)tweens[i]);
                    retCount++;
                }
            }
            return retCount;
        }
        else
        {
            return 0;
        }
    }
};
