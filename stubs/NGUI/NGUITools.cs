// Stand-in for NGUI: NGUITools (only the members the game calls).
using System;
using UnityEngine;

public static class NGUITools
{
	/// <summary>Major.minor version of iOS on an iPhone player; 0 elsewhere.</summary>
	public static float iosVersion()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) return 0f;
		Version v = Environment.OSVersion.Version;
		return v.Major + v.Minor / (v.Minor < 10 ? 10f : 100f);
	}

	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	/// <summary>Instantiates prefab under parent with an identity local transform and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>A new child object named after the type (without its "UI" prefix) carrying a T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		string name = typeof(T).Name;
		GameObject go = new GameObject(name.StartsWith("UI") ? name.Substring(2) : name);
		if (parent != null) Attach(parent, go);
		return go.AddComponent<T>();
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth)
	{
		UISprite sprite = AddChild<UISprite>(go);
		sprite.width = 100;
		sprite.height = 100;
		sprite.depth = depth;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>One more than the highest depth of the widgets on go and below it (0 if there are none).</summary>
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
			depth = Math.Max(depth, w.depth);
		return depth + 1;
	}

	/// <summary>Destroys at the end of the frame; an object (or a transform's object) leaves its parent at once.</summary>
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null) return;
		GameObject go = (obj is Transform) ? ((Transform)obj).gameObject : obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
			obj = go;
		}
		UnityEngine.Object.Destroy(obj);
	}
}
