/*
 * Runs a one-line debug command box. Start fills the input with the previous command, or "exp 0"
 * the first time, and wires the OK and bag-upgrade buttons. command runs from OK or either Enter
 * key. It expands the shortcuts "a", "b" and "c" into batches of item commands, or else remembers
 * the text and forwards it unchanged. Every command goes to Lua as EVENT_CHEAT_CMD, and a
 * non-empty command also destroys the parent object holding the box.
 */
using System;
using UnityEngine;
public class CheatUI : MonoBehaviour
{
	UIInput mInput;
	public GameObject buttonOkGo;
    public UIEventListener BtBagUpgrade;
	/// <summary>
	/// Static, so the last command outlives the box and fills the next one.
	/// </summary>
	static string lastCommand = null;

    int[] addIds = new int[2] { 111701, 111601 };

	void Start()
	{
		mInput = GetComponent< UIInput >();
					
		mInput.label.maxLineCount = 1;
					
		if (lastCommand == null)
		{				
			mInput.value = "exp 0";
		}
		else
		{
			mInput.value = lastCommand;
		}
		
		// The lambda ignores the clicked object and passes buttonOkGo.
		UIEventListener.Get(buttonOkGo).onClick = (GameObject go)=>{
			command(buttonOkGo);
		};

        BtBagUpgrade.onClick += new UIEventListener.VoidDelegate(OnClick_BtBagUpgrade);
	}

    /// <summary>
    /// Sends the fixed "bagUpgrade" command without reading the input or closing the box.
    /// </summary>
    void OnClick_BtBagUpgrade(GameObject go)
    {
        string value = "bagUpgrade";
        LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHEAT_CMD, value);
    }
	
	void Update()
	{
        // Either Enter key runs command whenever this component updates; input focus is not
        // checked.
        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            command(null);
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            command(null);
        }
	}
	
	public void command( GameObject go )
	{
		// Markup is stripped before the checks. Empty text does nothing and leaves the box open.
		string txt = NGUIText.StripSymbols(mInput.value);

		if (txt != null && txt != "")
		{
            if (txt.Trim() == "a")
            {
                // i from 1 to 9 gives "item 110101 20" through "item 110901 20". Each send is
                // wrapped so one failure doesn't stop the rest.
                for (int i = 1; i <= 9; i++)
                {
                    try
                    {
                        string value = "item 110" + i.ToString() + "01 20";
                        LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHEAT_CMD, value);
                    }
                    catch (Exception ex)
                    {
                        Debuger.LogError(ex.ToString());
                    }
                }
                for (int i = 0; i < addIds.Length; i++)
                {
                    string value = "item " + (addIds[i]).ToString() + " 20";
                    Debuger.Log("RRRRRRRRRRRRRRRRRRRRRRR" + (addIds[i]));
                    LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHEAT_CMD, value);
                }

                // The parent goes at once. The return skips the generic path, so shortcuts never
                // become lastCommand.
                GameObject.DestroyImmediate(gameObject.transform.parent.gameObject);
                return;
            }
            if (txt.Trim() == "b")
            {
                for (int i = 1; i <= 15; i++)
                {
                    try
                    {
                        // "00" pads the number, so i = 7 gives "item 100007 200" and i = 15 gives
                        // "item 100015 200".
                        string value = "item 1000" + i.ToString("00") + " 200";
                        LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHEAT_CMD, value);
                    }
                    catch (Exception ex)
                    {
                        Debuger.LogError(ex.ToString());
                    }
                }
                GameObject.DestroyImmediate(gameObject.transform.parent.gameObject);
                return;
            }
            if (txt.Trim() == "c")
            {
                for (int i = 1; i <= 14; i++)
                {
                    try
                    {
                        string value = "item 1200" + i.ToString("00") + " 200";
                        LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHEAT_CMD, value);
                    }
                    catch (Exception ex)
                    {
                        Debuger.LogError(ex.ToString());
                    }
                }
                GameObject.DestroyImmediate(gameObject.transform.parent.gameObject);
                return;
            }

			// Only free-form commands are remembered for the next time the box opens.
			lastCommand = txt;
			
			mInput.isSelected = false;

            // The box is removed before the send. The method still runs to the end, and a failed
            // send is only logged.
            GameObject.DestroyImmediate(gameObject.transform.parent.gameObject);

            try
            {
                LuaScriptMgr.SendEventToLua(EventCode.EVENT_CHEAT_CMD, txt);
            }catch(Exception ex) {
                Debuger.LogError(ex.ToString());
            }
        }
	}
}
