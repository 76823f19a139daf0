/*
 * Exposes the TweenTransform tweener to Lua. Register publishes the Begin factory, a constructor
 * stub that raises an error, the class-type lookup and equality, along with the
 * from/to/parentWhenFinished properties, and names UITweener as the parent type. Property
 * callbacks share GetSelf to resolve the object in stack slot 1 and report a missing one as a Lua
 * error. Begin selects a C# overload by the number of Lua arguments.
 */
using System;
using UnityEngine;
using LuaInterface;

public class TweenTransformWrap
{
   /// <summary>
   /// Cached so that GetClassType pushes this same Type on every call.
   /// </summary>
   private static Type classType = typeof(TweenTransform);

   public static void Register(IntPtr L)
   {
     LuaMethod[] regs = new LuaMethod[]
     {
        new LuaMethod("Begin", Begin),
        new LuaMethod("New", _CreateTweenTransform),
        new LuaMethod("GetClassType", GetClassType),
        new LuaMethod("__eq", Lua_Eq),
     };

     // from and to hold Transform references rather than numbers, so their setters read Unity
     // objects.
     LuaField[] fields = new LuaField[]
     {
        new LuaField("from", get_from, set_from),
        new LuaField("to", get_to, set_to),
        new LuaField("parentWhenFinished", get_parentWhenFinished, set_parentWhenFinished),
     };

     // Scripts see "TweenTransform" as a library whose parent is UITweener.
     LuaScriptMgr.RegisterLib(L, "TweenTransform", typeof(TweenTransform), regs, fields, typeof(UITweener));
   }

   [MonoPInvokeCallback(typeof(LuaCSFunction))]
   static int _CreateTweenTransform(IntPtr L)
   {
       // luaL_error does not return normally, so this function never yields a value.
       LuaDLL.luaL_error(L, "TweenTransform class does not have a constructor function");
       return 0;
   }

   [MonoPInvokeCallback(typeof(LuaCSFunction))]
   static int GetClassType(IntPtr L)
   {
       LuaScriptMgr.Push(L, classType);
       return 1;
   }

  /// <summary>
  /// Same lookup as in the other wrappers; the name argument only appears in error messages.
  /// </summary>
  static TweenTransform GetSelf(IntPtr L, string name)
  {
      object o = LuaScriptMgr.GetLuaObject(L, 1);
      TweenTransform obj = (TweenTransform)o;

      if (obj == null)
      {
          LuaTypes types = LuaDLL.lua_type(L, 1);

          // A bare Lua table in slot 1 means the member was not found, and any other value means
          // the script indexed nil.
          if (types == LuaTypes.LUA_TTABLE)
          {
              LuaDLL.luaL_error(L, "unknown member name " + name);
          }
          else
          {
              LuaDLL.luaL_error(L, "attempt to index " + name + " on a nil value");
          }
      }

      return obj;
  }

   [MonoPInvokeCallback(typeof(LuaCSFunction))]
   static int get_from(IntPtr L)
  {
      TweenTransform obj = GetSelf(L, "from");
      LuaScriptMgr.Push(L, obj.from);
      return 1;
  }

  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  static int get_to(IntPtr L)
  {
      TweenTransform obj = GetSelf(L, "to");
      LuaScriptMgr.Push(L, obj.to);
      return 1;
  }

  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  static int get_parentWhenFinished(IntPtr L)
  {
      TweenTransform obj = GetSelf(L, "parentWhenFinished");
      LuaScriptMgr.Push(L, obj.parentWhenFinished);
      return 1;
  }

  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  static int set_from(IntPtr L)
  {
      TweenTransform obj = GetSelf(L, "from");
      // The value comes from slot 3 and is checked against the Transform type before the
      // assignment.
      obj.from = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
      return 0;
  }

  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  static int set_to(IntPtr L)
  {
      TweenTransform obj = GetSelf(L, "to");
      obj.to = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
      return 0;
  }

  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  static int set_parentWhenFinished(IntPtr L)
  {
      TweenTransform obj = GetSelf(L, "parentWhenFinished");
      // The boolean is read from slot 3 and assigned directly to the flag.
      obj.parentWhenFinished = LuaScriptMgr.GetBoolean(L, 3);
      return 0;
  }

  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  static int Begin(IntPtr L)
  {
      // The total argument count picks the overload: 3 means (GameObject, duration, to) and 4 adds
      // a from/to Transform pair, for example Begin(go, 0.5, a, b).
      int count = LuaDLL.lua_gettop(L);

      if (count == 3)
      {
          GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
          float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
          Transform arg2 = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
          // The tweener returned by the C# method is pushed back, so Lua receives it as the single
          // result.
          TweenTransform o = TweenTransform.Begin(arg0, arg1, arg2);
          LuaScriptMgr.Push(L, o);
          return 1;
      }
      else if (count == 4)
      {
          GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
          float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
          Transform arg2 = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
          Transform arg3 = (Transform)LuaScriptMgr.GetUnityObject(L, 4, typeof(Transform));
          TweenTransform o = TweenTransform.Begin(arg0, arg1, arg2, arg3);
          LuaScriptMgr.Push(L, o);
          return 1;
      }

      // Any other argument count, such as 2 or 5, ends here with a Lua error.
      LuaDLL.luaL_error(L, "invalid arguments to method: TweenTransform.Begin");
      return 0;
  }

  [MonoPInvokeCallback(typeof(LuaCSFunction))]
  static int Lua_Eq(IntPtr L)
  {
      // Exactly two operands are required, matching Lua's __eq metamethod call.
      LuaScriptMgr.CheckArgsCount(L, 2);
      UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
      UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
      // Unity's == operator is used because both operands are typed as UnityEngine.Object; values
      // that are not Unity objects arrive here as null.
      bool o = arg0 == arg1;
      LuaScriptMgr.Push(L, o);
      return 1;
  }
}
