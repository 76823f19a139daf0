/*
 * Bridges a start-up UI to Lua. Awake runs preinit/GameStartUI.lua and looks up five GameStartUI_*
 * global functions. Awake, Start, Update and OnDestroy are then forwarded to whichever functions
 * were found, with Awake passing the inspector's monoBehaviours. Other code reaches the script
 * through the static sendEvent while an instance is alive.
 */
using UnityEngine;
using LuaInterface;

public class GameStartUI : MonoBehaviour
{
    public MonoBehaviour[] monoBehaviours;
    [HideInInspector] 
    public static GameStartUI instance = null;

	private LuaFunction awakeCall;
	private LuaFunction startCall;
	private LuaFunction updateCall;
	private LuaFunction destroyCall;
	/// <summary>
	/// Static, so sendEvent can use it without a reference; OnDestroy releases it along with the
	/// instance functions.
	/// </summary>
	private static LuaFunction eventCall;

  
    private void Awake()
    {
        GameStartUI.instance = this;
        LuaScriptMgr.Instance.DoFile("preinit/GameStartUI.lua");

		awakeCall = LuaScriptMgr.lua.GetFunction ("GameStartUI_Awake");
		startCall = LuaScriptMgr.lua.GetFunction ("GameStartUI_Start");
		updateCall = LuaScriptMgr.lua.GetFunction ("GameStartUI_Update");
		destroyCall = LuaScriptMgr.lua.GetFunction ("GameStartUI_Destroy");
		eventCall = LuaScriptMgr.lua.GetFunction ("GameStartUI_Event");

		if(awakeCall!=null)
		{
			awakeCall.Call(this.monoBehaviours);
		}
    }

    // Use this for initialization
    private void Start()
    {
		if(startCall!=null)
		{
			startCall.Call();
		}
    }

    // Update is called once per frame
    private void Update()
    {
		if(updateCall!=null)
		{
			updateCall.Call();
		}

    }

	public static void sendEvent(int code ,object arg = null)
	{
		// Events sent before Awake or after OnDestroy are dropped silently.
		if(GameStartUI.instance != null)
		{
			if(eventCall!=null)
			{
				eventCall.Call(new object[]{code,arg});
			}
		}
	}


    //销毁时将他的对象也释放
    private void OnDestroy()
    {
        if (GameStartUI.instance != null)
        {
			// Without the script manager, the function references are not released and only the
			// instance is cleared.
			if(LuaScriptMgr.Instance!=null)
			{
				if(destroyCall!=null)
				{
					destroyCall.Call();
				}
				LuaScriptMgr.Instance.SafeRelease(ref awakeCall);
				LuaScriptMgr.Instance.SafeRelease(ref startCall);
				LuaScriptMgr.Instance.SafeRelease(ref updateCall);
				LuaScriptMgr.Instance.SafeRelease(ref destroyCall);
				LuaScriptMgr.Instance.SafeRelease(ref eventCall);
			}
            GameStartUI.instance = null;
        }
    }
}
