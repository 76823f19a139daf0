// Stand-in for NGUI: UICamera (only the members the game calls).
using System.Collections.Generic;
using UnityEngine;

/// <summary>The UI event camera. Touches are not read here: Notify delivers an event to an object by its message name, as a touch on it would.</summary>
public class UICamera : MonoBehaviour
{
	static List<UICamera> list = new List<UICamera>();
	static bool mNotifying;

	/// <summary>The camera of the first enabled UICamera.</summary>
	public static Camera mainCamera { get { return (list.Count > 0) ? list[0].GetComponent<Camera>() : null; } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>Sends funcName (with obj as its argument unless null) to every behaviour on an active go; a Notify from inside a handler is dropped.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (mNotifying || go == null || !go.activeInHierarchy) return;
		mNotifying = true;
		try
		{
			if (obj == null) go.SendMessageByName(funcName);
			else go.SendMessageByName(funcName, obj);
		}
		finally
		{
			mNotifying = false;
		}
	}
}
