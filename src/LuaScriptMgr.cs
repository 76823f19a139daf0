using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class LuaScriptMgr
{
	public static LuaScriptMgr Instance { get { throw new NotImplementedException(); } }
	public static LuaState lua;
	public static LuaFunction LuaComponentAwake;
	public static LuaFunction LuaComponentStart;
	public static LuaFunction LuaComponentOnEnable;
	public static LuaFunction LuaComponentOnPressed;
	public static LuaFunction LuaComponentOnDisable;
	public static LuaFunction LuaComponentOnDestroy;
	public static LuaFunction LuaApplicationQuit;
	public static void create() { throw new NotImplementedException(); }
	public object[] DoFile(string fileName) { throw new NotImplementedException(); }
	public void SafeRelease(ref LuaFunction func) { throw new NotImplementedException(); }
	public void Start() { throw new NotImplementedException(); }
	public void Update() { throw new NotImplementedException(); }
	public void LateUpdate() { throw new NotImplementedException(); }
	public void FixedUpdate() { throw new NotImplementedException(); }
	public void Destroy() { throw new NotImplementedException(); }
	public void printObjectTranslator() { throw new NotImplementedException(); }
	public static void SendEventToLua(params object[] args) { throw new NotImplementedException(); }
	public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType) { throw new NotImplementedException(); }
	public static void CheckArgsCount(IntPtr L, int count) { throw new NotImplementedException(); }
	public static bool CheckTypes(IntPtr L, int begin, params Type[] types) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, string str) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, bool b) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, int d) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, long d) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, float d) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, double d) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, IntPtr p) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, Vector3 v3) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, Type t) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, IEnumerator iter) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, Delegate ev) { throw new NotImplementedException(); }
	public static void Push(IntPtr L, UnityEngine.Object obj) { throw new NotImplementedException(); }
	public static void PushObject(IntPtr L, object o) { throw new NotImplementedException(); }
	public static void PushVarObject(IntPtr L, object o) { throw new NotImplementedException(); }
	public static void PushArray(IntPtr L, Array o) { throw new NotImplementedException(); }
	public static string GetLuaString(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static string GetString(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static double GetNumber(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static bool GetBoolean(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static object GetLuaObject(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static object GetVarObject(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static Type GetTypeObject(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static UnityEngine.Object GetUnityObject(IntPtr L, int stackPos, Type type) { throw new NotImplementedException(); }
	public static UnityEngine.Object GetUnityObjectSelf(IntPtr L, int stackPos, string type) { throw new NotImplementedException(); }
	public static object GetNetObjectSelf(IntPtr L, int stackPos, string type) { throw new NotImplementedException(); }
	public static object GetNetObject(IntPtr L, int stackPos, Type type) { throw new NotImplementedException(); }
	public static T GetNetObject<T>(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static LuaFunction GetLuaFunction(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static LuaFunction ToLuaFunction(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static T[] GetArrayNumber<T>(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static T[] GetArrayObject<T>(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static Vector3 GetVector3(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static Vector4 GetVector4(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static Quaternion GetQuaternion(IntPtr L, int stackPos) { throw new NotImplementedException(); }
	public static Color GetColor(IntPtr L, int stackPos) { throw new NotImplementedException(); }
}
