/*
 * Pools UI GameObjects by prefab name so they are reused rather than re-instantiated. spawn reuses
 * a free instance or creates one, optionally recording it as a sub-UI of a main UI. The despawn
 * methods deactivate instances and park them under a hidden "cache_xxx" child, which is how spawn
 * recognizes a free sub-UI. Three static collections share the bookkeeping; destroy updates all
 * three, while clear and remove only forget entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pelvidor;


public class UIFactory{

	private static Dictionary<string,List<GameObject>> objects = new Dictionary<string,List<GameObject>>(); //集合中包含的对象都是缓存对象

	/// <summary>
	/// Maps a main UI to the sub-UIs spawned for it; deSpawnUI uses the list to move them into its
	/// cache.
	/// </summary>
	private static Dictionary<GameObject,List<GameObject>> uiChildren = new Dictionary<GameObject,List<GameObject>>();
	/// <summary>
	/// Every instance spawn has created and not yet destroyed or cleared; isCache and
	/// deSpawnComponent test membership.
	/// </summary>
	private static HashSet<GameObject> objectsMap = new HashSet<GameObject>();

	private  static Vector3 maxVector3 = new Vector3(float.MaxValue,float.MaxValue,float.MaxValue);

	public static GameObject Instantiate(GameObject prefab,Transform parent)
	{
		GameObject go = GameObject.Instantiate (prefab) as GameObject;
		Transform t = go.transform;
		if(parent)
		{
			t.parent = parent;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	/**
	 (子UI不需要UIBase组件）
	 **/
	public static GameObject spawn(GameObject prefab,Transform parent,GameObject uiBaseGameObject)
	{
		GameObject go = null;
		List<GameObject> gos = null;
		// Pools are keyed by prefab.name, so distinct prefabs with the same name share one list.
		if(UIFactory.objects.TryGetValue(prefab.name,out gos))
		{
			int length = gos.Count;
			for(int i=0;i<length;i++)
			{
				// A free sub-UI is one parked under some cache_xxx; a free main UI is any inactive
				// instance.
				if(uiBaseGameObject) //子UI
				{
					if(gos[i].transform.parent && gos[i].transform.parent.name == "cache_xxx")
					{
						go = gos[i];
						go.SetActive(true);//避免OnEnable  OnDisable Awake 影响到FlyWords/Walk类型的UI
						break;
					}
				}
				else
				{
					if(!gos[i].activeSelf)
					{
						go = gos[i];
						go.SetActive(true);//避免OnEnable  OnDisable Awake 影响到FlyWords/Walk类型的UI
						break;
					}
				}
			}


		}
		else
		{
			gos = new List<GameObject>();
			UIFactory.objects.Add(prefab.name,gos);
		}

		if(go) //命中缓存
		{
			// A reused object leaves the child list of the main UI it was spawned for before.
			foreach(List<GameObject> owned in uiChildren.Values)
			{
				owned.Remove(go);
			}
			Transform t = go.transform;
			t.parent = parent;
			
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;

			
			LuaComponent[]  comps = go.GetComponentsInChildren<LuaComponent>();
			int length = comps.Length;
			for(int i=0;i<length;i++)
			{
				LuaComponent comp = comps[i];
				// Clearing awakeDone lets Awake run again on the reused instance; RecycleStart
				// runs as a coroutine hosted by GameMain.Instance.
				comp.awakeDone = false;
				comp.Awake();
				if(comp is UIBase)
				{
					(comp as UIBase).frame = 1;
				}
				GameMain.Instance.StartCoroutine(comp.RecycleStart());//二次回调Start函数
			}
			
		}
		else
		{
			go = UIFactory.Instantiate(prefab,parent);

			gos.Add(go);

			objectsMap.Add(go);
		}

		UIBase uiBase = go.GetComponent<UIBase>();
		if(uiBase)
		{
			// Each UIBase instance gets one inactive cache_xxx child, where deSpawnUI parks its
			// sub-UIs.
			Transform childCache = go.transform.FindChild("cache_xxx");
			if(childCache==null)
			{
				GameObject cacheRoot = new GameObject("cache_xxx");
				cacheRoot.transform.parent = go.transform;
				cacheRoot.SetActive(false);
			}

		}

		if(uiBaseGameObject)
		{
			List<GameObject> childs =  null;
			if(!uiChildren.TryGetValue(uiBaseGameObject,out childs))
			{
				childs = new List<GameObject>();
				uiChildren.Add(uiBaseGameObject,childs);
			}
			if(!childs.Contains(go))
			{
				childs.Add(go);
			}
		}


		return go;
	}


	public static void remove(string name)
	{
		// Only the name's pool list is dropped; its instances are not destroyed and stay in
		// objectsMap and uiChildren.
		objects.Remove(name);
	}

	public static void destroy(GameObject go)
	{
		// Pooled objects under go (such as sub-UIs parked in its cache_xxx) are destroyed with it, so
		// they leave the pool too.
		Transform[] below = go.GetComponentsInChildren<Transform>(true);
		// Index 0 is go itself, since GetComponentsInChildren includes the root; true also reaches
		// inactive descendants.
		for(int j=1;j<below.Length;j++)
		{
			if(objectsMap.Contains(below[j].gameObject))
			{
				destroy(below[j].gameObject);
			}
		}
		uiChildren.Remove(go);
		foreach(List<GameObject> gos in objects.Values)
		{
			int length = gos.Count;
			for(int i=0;i<length;i++)
			{
				if(go == gos[i])
				{
					gos.RemoveAt(i);
					break;
				}
			}
		}


		foreach(List<GameObject> gos in uiChildren.Values)
		{
			int length = gos.Count;
			for(int i=0;i<length;i++)
			{
				if(go == gos[i])
				{
					gos.RemoveAt(i);
					break;
				}
			}
		}
		objectsMap.Remove(go);

		GameObject.Destroy(go) ;
	}

	public static void clear()
	{
		objects.Clear();
		uiChildren.Clear();
		objectsMap.Clear();
	}

	public static void deSpawnUI(GameObject go) //会回收主UI和子UI  //lua调用
	{
		// Lua gets one recycle event carrying the event code and then each found LuaComponent's
		// Lua object, before anything is deactivated or moved.
		LuaComponent[] comps = go.GetComponentsInChildren<LuaComponent>();
		int length = comps.Length;
		object[] paramObj = new System.Object[length+1];
		paramObj[0] = EventCode.EVENT_UIFACTORY_ON_RECYCLE;
		for(int i=0;i<length;i++)
		{
			paramObj[i+1] = comps[i].luaComponentObject;
		}
		LuaScriptMgr.SendEventToLua(paramObj);

		go.SetActive(false);
		// If go has no cache_xxx child this is null, and the sub-UIs below are moved to the scene
		// root.
		Transform childCache = go.transform.FindChild("cache_xxx");

		List<GameObject> childs = null;
		if(uiChildren.TryGetValue(go,out childs))
		{
			for(int i=0;i<childs.Count;i++)
			{
				childs[i].SetActive(false);
				childs[i].transform.parent = childCache;
			}
		}

		SpawnAlive[] spawnAlives = go.GetComponentsInChildren<SpawnAlive>();
		for(int i=0;i<spawnAlives.Length;i++)
		{
			spawnAlives[i].gameObject.transform.parent = childCache;
			spawnAlives[i].gameObject.SetActive(false);
		}
	}

	public static void deSpawnComponent(GameObject containerGo,GameObject parentUICache_xxx) //组件强制回收
	{
		Transform containerGoTransform = containerGo.transform;
		if(objectsMap.Contains(containerGo))
		{
			LuaComponent luaComp = containerGo.GetComponent<LuaComponent>();
			if(luaComp)
			{
				LuaScriptMgr.SendEventToLua(new object[]{EventCode.EVENT_UIFACTORY_ON_RECYCLE,luaComp.luaComponentObject});
			}

			containerGo.transform.parent = parentUICache_xxx.transform;
			containerGo.SetActive(false);
			
		}
		
		
		int length = containerGoTransform.childCount;
		// Moving a pooled child out shrinks childCount; going from the end keeps unvisited indices
		// valid: moving C from A, B, C leaves A, B at 0, 1.
		for(int i=length-1;i>-1;i--) //反向遍历
		{
			GameObject checkGO = containerGoTransform.GetChild(i).gameObject;
			UIFactory.deSpawnComponent(checkGO,parentUICache_xxx);
		}



	}

	public static bool  isCache(GameObject go)
	{
		return objectsMap.Contains(go);
	}
}
