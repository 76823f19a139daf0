/*
 * Dialog with yes and no buttons that report clicks to the Lua start-up script as events 10 and
 * 11, passing the dialog's own GameObject.
 */
using UnityEngine;
using LuaInterface;

public class SimpleMessageUI : MonoBehaviour
{
	public UIButton btYes;
	public UIButton btNo;
	public UILabel messageLabel;

	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(btYes.gameObject).onClick = delegate(GameObject go){
			GameStartUI.sendEvent(10,this.gameObject); //yes
		};
		UIEventListener.Get(btNo.gameObject).onClick = delegate(GameObject go){
			GameStartUI.sendEvent(11,this.gameObject); //no
		};
	}

	public void setMessage(string message)
	{
		this.messageLabel.text = message;
	}
}
