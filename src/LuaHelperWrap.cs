/*
 * Exposes the static members of LuaHelper to Lua scripts as a library table named "LuaHelper".
 * Register pairs each script-facing name with a static callback, adds one read-only field, and
 * hands both lists to LuaScriptMgr.RegisterLib. That has to happen on a Lua state before any
 * script uses these names. Each callback reads its arguments off the Lua stack by 1-based index,
 * converts them to the C# types LuaHelper expects, calls the matching LuaHelper member, pushes any
 * result back, and returns how many values it pushed. Overloads are picked by the argument count
 * from lua_gettop and, where two overloads share a count, by the Lua types of the arguments.
 */
using System;
using LuaInterface;
using pelvidor;

/// <summary>
/// Static bridge with no per-call state. Every member except classType is a callback with the Lua C
/// function shape: it takes the Lua state pointer and returns the number of results it left on the
/// stack, either 0 or 1 in this class.
/// </summary>
public class LuaHelperWrap
{
	/// <summary>
	/// Type object pushed by GetClassType. It is held in a static field, so each call hands Lua the
	/// same Type instance.
	/// </summary>
	private static Type classType = typeof(LuaHelper);

	/// <summary>
	/// Builds the registration lists and installs them for the given Lua state. The strings in the
	/// lists are the names Lua code calls. Renaming a string changes the script-facing API.
	/// Renaming a C# callback only needs the matching delegate reference updated here.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each LuaMethod pairs a Lua-visible name with its callback. Two entries are not LuaHelper
		// members. "New" maps to a stub that raises an error. "__eq" installs the equality
		// metamethod. The names must match what scripts call, spelling included, because lookups
		// are by exact string.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("RemoveLuaFuncion", RemoveLuaFuncion),
			new LuaMethod("RenderTextureToTexture2D", RenderTextureToTexture2D),
			new LuaMethod("ChangeBiuldColor", ChangeBiuldColor),
			new LuaMethod("ChangePlaneColor", ChangePlaneColor),
			new LuaMethod("BlockBlink", BlockBlink),
			new LuaMethod("ChangeBuyerGray", ChangeBuyerGray),
			new LuaMethod("ChangeGray", ChangeGray),
			new LuaMethod("ClientReset", ClientReset),
			new LuaMethod("NameToLayer", NameToLayer),
			new LuaMethod("Action", Action),
			new LuaMethod("SetOnClick", SetOnClick),
			new LuaMethod("VoidDelegate", VoidDelegate),
			new LuaMethod("ObjectDelegate", ObjectDelegate),
			new LuaMethod("BoolDelegate", BoolDelegate),
			new LuaMethod("VectorDelegate", VectorDelegate),
			new LuaMethod("SetTweenOnfinish", SetTweenOnfinish),
			new LuaMethod("ClearTweenOnfinish", ClearTweenOnfinish),
			new LuaMethod("SetProgressBarValueChanged", SetProgressBarValueChanged),
			new LuaMethod("SetScrollViewStopMoving", SetScrollViewStopMoving),
			new LuaMethod("SetScrollViewStartMoving", SetScrollViewStartMoving),
			new LuaMethod("SetScrollViewPressed", SetScrollViewPressed),
			new LuaMethod("SetScrollViewReleased", SetScrollViewReleased),
			new LuaMethod("CommonEventHandler", CommonEventHandler),
			new LuaMethod("UIGridClear", UIGridClear),
			new LuaMethod("UIGridClearCache", UIGridClearCache),
			new LuaMethod("ClearAllChildren", ClearAllChildren),
			new LuaMethod("ClearAllChildrenImmediate", ClearAllChildrenImmediate),
			new LuaMethod("ClearAllChildrenCache", ClearAllChildrenCache),
			new LuaMethod("LoadMap", LoadMap),
			new LuaMethod("Load", Load),
			new LuaMethod("LoadGo", LoadGo),
			new LuaMethod("hasAnimation", hasAnimation),
			new LuaMethod("getAnimationTime", getAnimationTime),
			new LuaMethod("PlayAnimation", PlayAnimation),
			new LuaMethod("PlayAnimation2", PlayAnimation2),
			new LuaMethod("Effect_PlayAtPoint", Effect_PlayAtPoint),
			new LuaMethod("Effect_PlayInParent", Effect_PlayInParent),
			new LuaMethod("Sound_PlayBG", Sound_PlayBG),
			new LuaMethod("Sound_PlayBG2", Sound_PlayBG2),
			new LuaMethod("Sound_StopBG", Sound_StopBG),
			new LuaMethod("Sound_GetBgVolume", Sound_GetBgVolume),
			new LuaMethod("Sound_SetBgVolume", Sound_SetBgVolume),
			new LuaMethod("Sound_GetEffectVolume", Sound_GetEffectVolume),
			new LuaMethod("Sound_SetEffectVolume", Sound_SetEffectVolume),
			new LuaMethod("Sound_PlayEffectAtPoint", Sound_PlayEffectAtPoint),
			new LuaMethod("Sound_PlayEffectAtPoint2", Sound_PlayEffectAtPoint2),
			new LuaMethod("Sound_PlayEffectAtPoint3", Sound_PlayEffectAtPoint3),
			new LuaMethod("getPoolSpawn", getPoolSpawn),
			new LuaMethod("preSpawn", preSpawn),
			new LuaMethod("preSpawn2", preSpawn2),
			new LuaMethod("spawn", spawn),
			new LuaMethod("spawn2", spawn2),
			new LuaMethod("spawn3", spawn3),
			new LuaMethod("deSpawn", deSpawn),
			new LuaMethod("deSpawnAll", deSpawnAll),
			new LuaMethod("spawnRemove", spawnRemove),
			new LuaMethod("spawnRemoveAll", spawnRemoveAll),
			new LuaMethod("drawLine", drawLine),
			new LuaMethod("SetAnchor", SetAnchor),
			new LuaMethod("GetNGUIFullScreenPos", GetNGUIFullScreenPos),
			new LuaMethod("AddComponentMeshCollider", AddComponentMeshCollider),
			new LuaMethod("AddComponentBoxCollider", AddComponentBoxCollider),
			new LuaMethod("AddComponentSphereCollider", AddComponentSphereCollider),
			new LuaMethod("GetMeshBoundSize", GetMeshBoundSize),
			new LuaMethod("setStartCoroutine", setStartCoroutine),
			new LuaMethod("LoadPackageFileAsync", LoadPackageFileAsync),
			new LuaMethod("httpRequest", httpRequest),
			new LuaMethod("SetLabelAlignment", SetLabelAlignment),
			new LuaMethod("genLong", genLong),
			new LuaMethod("SetTweenStyle", SetTweenStyle),
			new LuaMethod("SetAnimationCurve", SetAnimationCurve),
			new LuaMethod("InvokeCmd", InvokeCmd),
			new LuaMethod("serverNotice", serverNotice),
			new LuaMethod("serverNotice2", serverNotice2),
			new LuaMethod("addLocalNotification", addLocalNotification),
			new LuaMethod("removeLocalNotification", removeLocalNotification),
			new LuaMethod("removeAllLocalNotification", removeAllLocalNotification),
			new LuaMethod("SetActiveRecursively", SetActiveRecursively),
			new LuaMethod("GetSkinnedMeshRendererRootBoneTran", GetSkinnedMeshRendererRootBoneTran),
			new LuaMethod("Print", Print),
			new LuaMethod("printObjectTranslator", printObjectTranslator),
			new LuaMethod("getNetType", getNetType),
			new LuaMethod("getWifiSignalStrength", getWifiSignalStrength),
			new LuaMethod("getBatteryLevel", getBatteryLevel),
			new LuaMethod("getAvailMemory", getAvailMemory),
			new LuaMethod("getTotalMemory", getTotalMemory),
			new LuaMethod("SetLoginTexture", SetLoginTexture),
			new LuaMethod("getImageFromCache", getImageFromCache),
			new LuaMethod("getImageFromUrl", getImageFromUrl),
			new LuaMethod("getStorgePath", getStorgePath),
			new LuaMethod("getTimeZoneOffset", getTimeZoneOffset),
			new LuaMethod("New", _CreateLuaHelper),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// IsWifi is exposed as a field rather than a method. Its getter is get_IsWifi and its
		// setter slot is null, so Lua code can read it but has no setter to call.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("IsWifi", get_IsWifi, null),
		};

		// Registers the table under the global name "LuaHelper" for the LuaHelper type.
		// MonoBehaviour is passed as its base type.
		LuaScriptMgr.RegisterLib(L, "LuaHelper", typeof(LuaHelper), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// MonoPInvokeCallback marks each callback so that ahead-of-time compiled runtimes, such as iOS
	/// builds, can pass the static method to native Lua as a function pointer. Every callback in
	/// this class carries it, and any new callback added to the lists above needs it as well.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaHelper(IntPtr L)
	{
		// A script calling LuaHelper.New gets a Lua error carrying this message. luaL_error raises
		// the error through the Lua runtime and does not return normally, so the following return
		// only satisfies the C# compiler. The same holds for every error branch below.
		LuaDLL.luaL_error(L, "LuaHelper class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Lets Lua code obtain the C# Type for LuaHelper. It pushes the cached value and reports
		// one result.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsWifi(IntPtr L)
	{
		// Read each time the field is accessed from Lua, so scripts see the current value of
		// LuaHelper.IsWifi and nothing is cached on the Lua side.
		LuaScriptMgr.Push(L, LuaHelper.IsWifi);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveLuaFuncion(IntPtr L)
	{
		// The count is checked before any stack index is read. Arguments start at index 1, so a
		// script must use dot syntax. Calling LuaHelper:RemoveLuaFuncion(f) with a colon would
		// insert the table itself as argument 1 and give a count of 2. That rule applies to every
		// wrapper here.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetVarObject reads the argument as a plain object, so any kind of Lua value can be
		// passed through. How it is interpreted is left to LuaHelper.RemoveLuaFuncion.
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		LuaHelper.RemoveLuaFuncion(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RenderTextureToTexture2D(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The expected Unity type is passed to GetUnityObject and the result is cast to
		// RenderTexture. The Texture2D that LuaHelper returns is pushed back as the single result.
		UnityEngine.RenderTexture arg0 = (UnityEngine.RenderTexture)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RenderTexture));
		UnityEngine.Texture2D o = LuaHelper.RenderTextureToTexture2D(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeBiuldColor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The second argument is read as a UnityEngine.Color value, so Lua must supply a colour
		// value in that slot rather than separate numbers.
		UnityEngine.Color arg1 = LuaScriptMgr.GetColor(L, 2);
		LuaHelper.ChangeBiuldColor(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangePlaneColor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// Same (GameObject, Color) shape as ChangeBiuldColor. Only the LuaHelper member that
		// receives the values differs.
		UnityEngine.Color arg1 = LuaScriptMgr.GetColor(L, 2);
		LuaHelper.ChangePlaneColor(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BlockBlink(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// BlockBlink, ChangeBuyerGray and ChangeGray share the (GameObject, boolean) shape. The
		// boolean is read by position, so the GameObject must come first.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelper.BlockBlink(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeBuyerGray(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelper.ChangeBuyerGray(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeGray(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelper.ChangeGray(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClientReset(IntPtr L)
	{
		// Zero-argument wrappers still check the count against zero before calling LuaHelper.
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelper.ClientReset();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NameToLayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The layer name is read as a string. The int that LuaHelper.NameToLayer returns is pushed
		// back as one Lua number.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int o = LuaHelper.NameToLayer(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Action(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The Action, VoidDelegate, ObjectDelegate, BoolDelegate, VectorDelegate and
		// CommonEventHandler wrappers all turn a Lua function into a C# delegate object and push
		// that delegate back to Lua. Scripts can then pass it into C# APIs that need that delegate
		// type, as PlayAnimation's five-argument form does with a VoidDelegate.
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Action o = LuaHelper.Action(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetOnClick(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The second argument is read as a double and passed through without a cast. A fractional
		// value such as 1.5 reaches LuaHelper.SetOnClick unchanged, unlike the (int) reads
		// elsewhere in this file.
		double arg1 = LuaScriptMgr.GetNumber(L, 2);
		LuaHelper.SetOnClick(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int VoidDelegate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		// The returned object is a UIEventListener.VoidDelegate. This is the form PlayAnimation's
		// fifth argument requires.
		UIEventListener.VoidDelegate o = LuaHelper.VoidDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ObjectDelegate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		UIEventListener.ObjectDelegate o = LuaHelper.ObjectDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BoolDelegate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		UIEventListener.BoolDelegate o = LuaHelper.BoolDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int VectorDelegate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		UIEventListener.VectorDelegate o = LuaHelper.VectorDelegate(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTweenOnfinish(IntPtr L)
	{
		// The two SetTweenOnfinish overloads are told apart only by how many values are on the
		// stack. Two means (UITweener, Lua function). Three means (UITweener, number, int). The
		// types are not checked before reading.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			UITweener arg0 = (UITweener)LuaScriptMgr.GetUnityObject(L, 1, typeof(UITweener));
			LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
			LuaHelper.SetTweenOnfinish(arg0, arg1);
			return 0;
		}
		else if (count == 3)
		{
			UITweener arg0 = (UITweener)LuaScriptMgr.GetUnityObject(L, 1, typeof(UITweener));
			double arg1 = LuaScriptMgr.GetNumber(L, 2);
			// Casting the Lua double to int truncates toward zero, so 2.9 becomes 2 and -1.5
			// becomes -1. Every (int) cast in this file behaves the same way.
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			LuaHelper.SetTweenOnfinish(arg0, arg1, arg2);
			return 0;
		}
		else
		{
			// Reached for any count other than 2 or 3, for example a call that passes only the
			// tweener.
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.SetTweenOnfinish");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearTweenOnfinish(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes only the tweener. It is the single-argument counterpart of the two
		// SetTweenOnfinish forms.
		UITweener arg0 = (UITweener)LuaScriptMgr.GetUnityObject(L, 1, typeof(UITweener));
		LuaHelper.ClearTweenOnfinish(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetProgressBarValueChanged(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The progress bar is the first argument and the Lua function the second. The function
		// object is handed to LuaHelper as is.
		UIProgressBar arg0 = (UIProgressBar)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIProgressBar));
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.SetProgressBarValueChanged(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScrollViewStopMoving(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// SetScrollViewStopMoving, SetScrollViewStartMoving, SetScrollViewPressed and
		// SetScrollViewReleased share the (UIScrollView, Lua function) shape. They differ only in
		// which LuaHelper member receives the pair.
		UIScrollView arg0 = (UIScrollView)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIScrollView));
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.SetScrollViewStopMoving(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScrollViewStartMoving(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIScrollView arg0 = (UIScrollView)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIScrollView));
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.SetScrollViewStartMoving(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScrollViewPressed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIScrollView arg0 = (UIScrollView)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIScrollView));
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.SetScrollViewPressed(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScrollViewReleased(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIScrollView arg0 = (UIScrollView)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIScrollView));
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.SetScrollViewReleased(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CommonEventHandler(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		// The CommonEventHandler delegate built from the Lua function is pushed back as one
		// result, for scripts to pass on to C# code expecting that type.
		CommonEventHandler o = LuaHelper.CommonEventHandler(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UIGridClear(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// UIGridClear takes only the grid. UIGridClearCache takes the same grid plus a GameObject
		// as its second argument.
		UIGrid arg0 = (UIGrid)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIGrid));
		LuaHelper.UIGridClear(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UIGridClearCache(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIGrid arg0 = (UIGrid)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIGrid));
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		LuaHelper.UIGridClearCache(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllChildren(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// ClearAllChildren and ClearAllChildrenImmediate both take a single GameObject and return
		// nothing to Lua. Scripts choose between them by name alone.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelper.ClearAllChildren(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllChildrenImmediate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelper.ClearAllChildrenImmediate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllChildrenCache(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The two GameObjects are passed to LuaHelper.ClearAllChildrenCache by position, so
		// swapping them in a script swaps their roles.
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		LuaHelper.ClearAllChildrenCache(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadMap(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelper.LoadMap(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L)
	{
		// Dispatch order matters here. A count of 1 means a name only. A count of 2 is tried first
		// as (string, Type), then as (string, boolean). A count of 3 means (string, Type,
		// boolean). A two-argument call that matches neither type pair reaches the error branch.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			UnityEngine.Object o = LuaHelper.Load(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(System.Type)))
		{
			// In the type-checked branches the values are read with GetString and lua_toboolean,
			// after CheckTypes has matched them. The count-only branches use the GetLuaString and
			// GetBoolean readers instead.
			string arg0 = LuaScriptMgr.GetString(L, 1);
			System.Type arg1 = LuaScriptMgr.GetTypeObject(L, 2);
			UnityEngine.Object o = LuaHelper.Load(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(System.Boolean)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			// lua_toboolean follows Lua truthiness: nil and false give false, and every other
			// value gives true.
			bool arg1 = LuaDLL.lua_toboolean(L, 2);
			UnityEngine.Object o = LuaHelper.Load(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			// With three arguments the types are not checked first. The second must still be a
			// Type and the third a boolean, read in that order.
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			System.Type arg1 = LuaScriptMgr.GetTypeObject(L, 2);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
			UnityEngine.Object o = LuaHelper.Load(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.Load");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadGo(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// LoadGo accepts two or three arguments: a name followed by one or two booleans. The
		// LuaHelper overload is picked by count alone.
		if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			UnityEngine.Object o = LuaHelper.LoadGo(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
			UnityEngine.Object o = LuaHelper.LoadGo(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			// Reached for counts other than 2 or 3, including a call with the name only.
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.LoadGo");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int hasAnimation(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The Animator comes first and the name second. The boolean that LuaHelper.hasAnimation
		// returns is pushed back as one result.
		UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Animator));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = LuaHelper.hasAnimation(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getAnimationTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Animator));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// getAnimationTime has the same inputs as hasAnimation but pushes a float.
		float o = LuaHelper.getAnimationTime(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAnimation(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Four arguments select the overload without a callback: Animator, name, int, float. Five
		// select the overload whose fifth argument is a delegate.
		if (count == 4)
		{
			UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Animator));
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
			LuaHelper.PlayAnimation(arg0, arg1, arg2, arg3);
			return 0;
		}
		else if (count == 5)
		{
			UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Animator));
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
			// The fifth argument is read with GetNetObject for the type
			// UIEventListener.VoidDelegate. Lua must therefore pass a delegate object, such as the
			// value returned by LuaHelper.VoidDelegate(fn), rather than a bare Lua function.
			UIEventListener.VoidDelegate arg4 = (UIEventListener.VoidDelegate)LuaScriptMgr.GetNetObject(L, 5, typeof(UIEventListener.VoidDelegate));
			LuaHelper.PlayAnimation(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.PlayAnimation");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAnimation2(IntPtr L)
	{
		// PlayAnimation2 always takes five arguments. Its fifth is an int read with truncation,
		// not the delegate that PlayAnimation's five-argument form expects.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Animator));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		int arg4 = (int)LuaScriptMgr.GetNumber(L, 5);
		LuaHelper.PlayAnimation2(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Effect_PlayAtPoint(IntPtr L)
	{
		// The argument order is position, name, rotation, int, then float. The GameObject that
		// LuaHelper returns is pushed back as one result.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Quaternion arg2 = LuaScriptMgr.GetQuaternion(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		float arg4 = (float)LuaScriptMgr.GetNumber(L, 5);
		UnityEngine.GameObject o = LuaHelper.Effect_PlayAtPoint(arg0, arg1, arg2, arg3, arg4);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Effect_PlayInParent(IntPtr L)
	{
		// Effect_PlayInParent puts a parent Transform in front of Effect_PlayAtPoint's arguments,
		// shifting the rest by one to give six in total.
		LuaScriptMgr.CheckArgsCount(L, 6);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Vector3 arg2 = LuaScriptMgr.GetVector3(L, 3);
		UnityEngine.Quaternion arg3 = LuaScriptMgr.GetQuaternion(L, 4);
		int arg4 = (int)LuaScriptMgr.GetNumber(L, 5);
		float arg5 = (float)LuaScriptMgr.GetNumber(L, 6);
		UnityEngine.GameObject o = LuaHelper.Effect_PlayInParent(arg0, arg1, arg2, arg3, arg4, arg5);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_PlayBG(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelper.Sound_PlayBG(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_PlayBG2(IntPtr L)
	{
		// Sound_PlayBG2 adds a float second argument to the single name that Sound_PlayBG takes.
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelper.Sound_PlayBG2(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_StopBG(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelper.Sound_StopBG();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_GetBgVolume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Sound_GetBgVolume and Sound_GetEffectVolume push a float. Their setters read a float
		// from the single argument and push nothing.
		float o = LuaHelper.Sound_GetBgVolume();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_SetBgVolume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		LuaHelper.Sound_SetBgVolume(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_GetEffectVolume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		float o = LuaHelper.Sound_GetEffectVolume();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_SetEffectVolume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		LuaHelper.Sound_SetEffectVolume(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_PlayEffectAtPoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.AudioSource o = LuaHelper.Sound_PlayEffectAtPoint(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_PlayEffectAtPoint2(IntPtr L)
	{
		// Sound_PlayEffectAtPoint2 takes five arguments: name, position, two floats, then a
		// boolean. Sound_PlayEffectAtPoint3 takes four, with one float. All three push the
		// AudioSource that LuaHelper returns.
		LuaScriptMgr.CheckArgsCount(L, 5);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		bool arg4 = LuaScriptMgr.GetBoolean(L, 5);
		UnityEngine.AudioSource o = LuaHelper.Sound_PlayEffectAtPoint2(arg0, arg1, arg2, arg3, arg4);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sound_PlayEffectAtPoint3(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		bool arg3 = LuaScriptMgr.GetBoolean(L, 4);
		UnityEngine.AudioSource o = LuaHelper.Sound_PlayEffectAtPoint3(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getPoolSpawn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The PoolSpawn pushed here is the object every pool wrapper below expects as its first
		// argument. Those wrappers read it with GetUnityObject typed as PoolSpawn.
		PoolSpawn o = LuaHelper.getPoolSpawn(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int preSpawn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// preSpawn and spawn share the (pool, name, float) shape. preSpawn2 adds position and
		// rotation before the float. spawn2 adds a parent Transform. spawn3 adds both.
		PoolSpawn arg0 = (PoolSpawn)LuaScriptMgr.GetUnityObject(L, 1, typeof(PoolSpawn));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		UnityEngine.GameObject o = LuaHelper.preSpawn(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int preSpawn2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		PoolSpawn arg0 = (PoolSpawn)LuaScriptMgr.GetUnityObject(L, 1, typeof(PoolSpawn));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Vector3 arg2 = LuaScriptMgr.GetVector3(L, 3);
		UnityEngine.Quaternion arg3 = LuaScriptMgr.GetQuaternion(L, 4);
		float arg4 = (float)LuaScriptMgr.GetNumber(L, 5);
		UnityEngine.GameObject o = LuaHelper.preSpawn2(arg0, arg1, arg2, arg3, arg4);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int spawn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		PoolSpawn arg0 = (PoolSpawn)LuaScriptMgr.GetUnityObject(L, 1, typeof(PoolSpawn));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		UnityEngine.GameObject o = LuaHelper.spawn(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int spawn2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		PoolSpawn arg0 = (PoolSpawn)LuaScriptMgr.GetUnityObject(L, 1, typeof(PoolSpawn));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Transform arg2 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		UnityEngine.GameObject o = LuaHelper.spawn2(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int spawn3(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 6);
		PoolSpawn arg0 = (PoolSpawn)LuaScriptMgr.GetUnityObject(L, 1, typeof(PoolSpawn));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Vector3 arg2 = LuaScriptMgr.GetVector3(L, 3);
		UnityEngine.Quaternion arg3 = LuaScriptMgr.GetQuaternion(L, 4);
		// spawn3 reads six values in this order: pool, name, position, rotation, parent Transform,
		// float.
		UnityEngine.Transform arg4 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 5, typeof(UnityEngine.Transform));
		float arg5 = (float)LuaScriptMgr.GetNumber(L, 6);
		UnityEngine.GameObject o = LuaHelper.spawn3(arg0, arg1, arg2, arg3, arg4, arg5);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int deSpawn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		PoolSpawn arg0 = (PoolSpawn)LuaScriptMgr.GetUnityObject(L, 1, typeof(PoolSpawn));
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		// deSpawn and spawnRemove push LuaHelper's boolean result. deSpawnAll and spawnRemoveAll
		// take only the pool and push nothing.
		bool o = LuaHelper.deSpawn(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int deSpawnAll(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		PoolSpawn arg0 = (PoolSpawn)LuaScriptMgr.GetUnityObject(L, 1, typeof(PoolSpawn));
		LuaHelper.deSpawnAll(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int spawnRemove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		PoolSpawn arg0 = (PoolSpawn)LuaScriptMgr.GetUnityObject(L, 1, typeof(PoolSpawn));
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		bool o = LuaHelper.spawnRemove(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int spawnRemoveAll(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		PoolSpawn arg0 = (PoolSpawn)LuaScriptMgr.GetUnityObject(L, 1, typeof(PoolSpawn));
		LuaHelper.spawnRemoveAll(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int drawLine(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		// drawLine reads two Vector3 endpoints, then a Color, then a float, all by position.
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.Color arg2 = LuaScriptMgr.GetColor(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.drawLine(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAnchor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		// The third argument is read as a Vector4 and passed to LuaHelper.SetAnchor after the two
		// GameObjects.
		UnityEngine.Vector4 arg2 = LuaScriptMgr.GetVector4(L, 3);
		LuaHelper.SetAnchor(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGUIFullScreenPos(IntPtr L)
	{
		// GetNGUIFullScreenPos accepts one argument (GameObject) or three (GameObject and two
		// floats). A two-argument call has no matching overload and raises an error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UnityEngine.Vector3 o = LuaHelper.GetNGUIFullScreenPos(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			UnityEngine.Vector3 o = LuaHelper.GetNGUIFullScreenPos(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.GetNGUIFullScreenPos");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddComponentMeshCollider(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelper.AddComponentMeshCollider(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddComponentBoxCollider(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// AddComponentBoxCollider takes a float after the GameObject. The mesh and sphere variants
		// take the GameObject alone.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelper.AddComponentBoxCollider(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddComponentSphereCollider(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelper.AddComponentSphereCollider(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMeshBoundSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The Vector3 that LuaHelper.GetMeshBoundSize returns is pushed back as one result.
		UnityEngine.Vector3 o = LuaHelper.GetMeshBoundSize(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setStartCoroutine(IntPtr L)
	{
		// setStartCoroutine takes a Lua function, an arbitrary object and a float. The
		// four-argument form adds a second Lua function after the float.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
			object arg1 = LuaScriptMgr.GetVarObject(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			LuaHelper.setStartCoroutine(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 4)
		{
			LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
			object arg1 = LuaScriptMgr.GetVarObject(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			LuaFunction arg3 = LuaScriptMgr.GetLuaFunction(L, 4);
			LuaHelper.setStartCoroutine(arg0, arg1, arg2, arg3);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.setStartCoroutine");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadPackageFileAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The wrapper itself returns nothing to Lua. The path and the Lua function are handed to
		// LuaHelper.LoadPackageFileAsync together.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.LoadPackageFileAsync(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int httpRequest(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Both httpRequest overloads take three arguments, so the type of the second decides
		// between them. A boolean selects the bool overload and a Lua function selects the
		// LuaFunction overload. Any other combination matches neither and reaches the error
		// branch.
		if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(bool), typeof(float)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			bool arg1 = LuaDLL.lua_toboolean(L, 2);
			// The third value has already passed the float type check, so it is read directly with
			// lua_tonumber and narrowed to float.
			float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
			LuaHelper.httpRequest(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(LuaFunction), typeof(float)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			// ToLuaFunction is used instead of GetLuaFunction because CheckTypes has already
			// confirmed that index 2 holds a function.
			LuaFunction arg1 = LuaScriptMgr.ToLuaFunction(L, 2);
			float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
			LuaHelper.httpRequest(arg0, arg1, arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.httpRequest");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLabelAlignment(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UILabel arg0 = (UILabel)LuaScriptMgr.GetUnityObject(L, 1, typeof(UILabel));
		// The alignment is passed as a truncated int. Its meaning is decided by
		// LuaHelper.SetLabelAlignment.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaHelper.SetLabelAlignment(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int genLong(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both numbers are truncated to int before LuaHelper.genLong combines them. The long it
		// returns is pushed back as one result.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		long o = LuaHelper.genLong(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTweenStyle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UITweener arg0 = (UITweener)LuaScriptMgr.GetUnityObject(L, 1, typeof(UITweener));
		// SetTweenStyle takes a truncated int, while SetAnimationCurve takes a string for the same
		// kind of tweener.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaHelper.SetTweenStyle(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAnimationCurve(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UITweener arg0 = (UITweener)LuaScriptMgr.GetUnityObject(L, 1, typeof(UITweener));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelper.SetAnimationCurve(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InvokeCmd(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Two strings are read in order and passed positionally to LuaHelper.InvokeCmd. Nothing is
		// returned to Lua.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelper.InvokeCmd(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int serverNotice(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// serverNotice takes a single truncated int. serverNotice2 adds a string after it.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelper.serverNotice(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int serverNotice2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelper.serverNotice2(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int addLocalNotification(IntPtr L)
	{
		// addLocalNotification accepts two strings and an int, with an optional second int
		// selecting the four-argument overload. Any other count raises an error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			LuaHelper.addLocalNotification(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 4)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
			LuaHelper.addLocalNotification(arg0, arg1, arg2, arg3);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.addLocalNotification");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int removeLocalNotification(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// removeLocalNotification takes one truncated int. removeAllLocalNotification takes
		// nothing.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelper.removeLocalNotification(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int removeAllLocalNotification(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelper.removeAllLocalNotification();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetActiveRecursively(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// SetActiveRecursively reads the GameObject and the boolean by position and returns
		// nothing to Lua.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelper.SetActiveRecursively(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSkinnedMeshRendererRootBoneTran(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The Transform that LuaHelper returns for the GameObject is pushed back as one result.
		UnityEngine.Transform o = LuaHelper.GetSkinnedMeshRendererRootBoneTran(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Print(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Print takes exactly one string. Scripts must concatenate several values themselves
		// before calling it.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelper.Print(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int printObjectTranslator(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelper.printObjectTranslator();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getNetType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// getNetType pushes an int. getWifiSignalStrength, below, also takes an int argument
		// before returning its int.
		int o = LuaHelper.getNetType();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getWifiSignalStrength(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = LuaHelper.getWifiSignalStrength(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getBatteryLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// getBatteryLevel, getAvailMemory and getTotalMemory take no arguments, and each pushes
		// the int that LuaHelper returns.
		int o = LuaHelper.getBatteryLevel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getAvailMemory(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.getAvailMemory();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTotalMemory(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.getTotalMemory();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLoginTexture(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		// The Lua function comes first and an arbitrary object second. Both are passed through to
		// LuaHelper.SetLoginTexture unchanged.
		object arg1 = LuaScriptMgr.GetVarObject(L, 2);
		LuaHelper.SetLoginTexture(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getImageFromCache(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The string key is passed to LuaHelper.getImageFromCache, and the Texture2D it returns is
		// pushed back as one result.
		UnityEngine.Texture2D o = LuaHelper.getImageFromCache(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getImageFromUrl(IntPtr L)
	{
		// Five positional arguments: string, Lua function, arbitrary object, boolean, string. The
		// wrapper itself pushes nothing.
		LuaScriptMgr.CheckArgsCount(L, 5);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		object arg2 = LuaScriptMgr.GetVarObject(L, 3);
		bool arg3 = LuaScriptMgr.GetBoolean(L, 4);
		string arg4 = LuaScriptMgr.GetLuaString(L, 5);
		LuaHelper.getImageFromUrl(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getStorgePath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// getStorgePath pushes a string and getTimeZoneOffset pushes an int. Both take no
		// arguments.
		string o = LuaHelper.getStorgePath();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTimeZoneOffset(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.getTimeZoneOffset();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Registered as the __eq metamethod, so Lua's == operator on these values is decided here
		// rather than by Lua's own identity check.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast yields null for any value that is not a UnityEngine.Object, so such values
		// reach the comparison as null.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object overloads ==, so a destroyed object compares equal to null. Two
		// values that both fail the as cast are null == null and give true.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
