// Stand-in for the Unity engine: UnityEngine.GameObject (components, activation, hierarchy queries, scene vs asset objects).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live GameObject, scene and asset, in creation order.
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		// The object whose component is being constructed (Component's constructor takes it).
		[ThreadStatic] internal static GameObject s_owner;

		internal bool m_active = true;
		internal readonly List<Component> m_components = new List<Component>();
		readonly Transform m_transform;
		// An asset (prefab) object and everything under it is outside the scene: no messages, no updates.
		internal bool isAsset;
		internal bool keepOnLoad;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool isAsset)
		{
			m_name = name;
			this.isAsset = isAsset;
			m_transform = (Transform)Create(typeof(Transform));
			s_all.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public int layer { get; set; }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.gameObject.m_active)
						return false;
				return !destroyed;
			}
		}

		internal bool InScene
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (t.gameObject.isAsset)
						return false;
				return !destroyed;
			}
		}

		// Active in the scene: receives messages.
		internal bool Live { get { return InScene && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (m_active == value)
				return;
			bool was = Live;
			m_active = value;
			LiveChanged(was);
		}

		internal void LiveChanged(bool was)
		{
			bool now = Live;
			if (now && !was)
				Activate();
			else if (was && !now)
				Deactivate();
		}

		// Awake (first time) and OnEnable down the hierarchy, for objects that just became live.
		internal void Activate()
		{
			foreach (Component c in m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && Live)
					b.Activate();
			}
			foreach (Transform child in m_transform.m_children.ToArray())
				if (child.gameObject.m_active)
					child.gameObject.Activate();
		}

		// OnDisable down the hierarchy; coroutines of a deactivated object stop.
		internal void Deactivate()
		{
			foreach (Component c in m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					b.Deactivate();
					PlayerLoop.StopCoroutines(b);
				}
			}
			foreach (Transform child in m_transform.m_children.ToArray())
				if (child.gameObject.m_active)
					child.gameObject.Deactivate();
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			if (Live)
				Deactivate();
			Transform parent = m_transform.m_parent;
			Kill();
			if (parent != null)
				parent.m_children.Remove(m_transform);
		}

		void Kill()
		{
			foreach (Component c in m_components.ToArray())
				c.Kill();
			foreach (Transform child in m_transform.m_children.ToArray())
				child.gameObject.Kill();
			destroyed = true;
			s_all.Remove(this);
		}

		// Constructs a component on this object without messages or required components.
		internal Component Create(Type t)
		{
			s_owner = this;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(t, true);
			}
			finally
			{
				s_owner = null;
			}
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		// Adds required components first; on a live scene object Awake, then OnEnable when enabled.
		internal Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c = Create(t);
			Behaviour b = c as Behaviour;
			if (b != null && Live)
				b.Activate();
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			Collect(list, false, true);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool deep, bool includeInactive)
		{
			foreach (Component c in m_components)
				if (!c.destroyed && c is T)
					list.Add((T)(object)c);
			if (deep)
				foreach (Transform child in m_transform.m_children)
					if (includeInactive || child.gameObject.m_active)
						child.gameObject.Collect(list, true, includeInactive);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && t.gameObject.activeInHierarchy)
					return c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(list, true, includeInactive);
			return list.ToArray();
		}

		// Sends a message by name to every enabled behaviour on this scene object.
		internal void SendMessageByName(string method, params object[] args)
		{
			if (!InScene)
				return;
			foreach (Component c in m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.m_enabled && !b.destroyed)
					b.Send(method, args);
			}
		}

		internal static List<GameObject> SceneRoots()
		{
			var roots = new List<GameObject>();
			foreach (GameObject go in s_all)
				if (go.m_transform.m_parent == null && !go.isAsset)
					roots.Add(go);
			return roots;
		}

		// An active scene object by name, or by a path of names from a root ("Root/Child").
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in path.Length > 1 ? SceneRoots() : s_all)
			{
				if (go.m_name != path[0] || !go.Live)
					continue;
				Transform t = path.Length > 1 ? go.m_transform.FindChild(name.TrimStart('/').Substring(path[0].Length + 1)) : go.m_transform;
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}
	}
}
