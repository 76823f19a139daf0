// Stand-in for the Unity engine: UnityEngine.Component, Behaviour and MonoBehaviour (messages by name, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public Component()
		{
			m_gameObject = GameObject.s_owner;
		}

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		// Removes this component alone (a Transform goes only with its object).
		internal override void DestroyNow()
		{
			if (destroyed || this is Transform)
				return;
			Behaviour b = this as Behaviour;
			if (b != null)
				b.Deactivate();
			Kill();
		}

		// The component leaves its object for good.
		internal virtual void Kill()
		{
			m_gameObject.m_components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal bool m_enabled = true;
		internal bool awoken, started, onEnableSent;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (!value)
					Deactivate();
				else if (m_gameObject.Live)
					Activate();
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && !destroyed && m_gameObject.Live; } }

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				PlayerLoop.s_behaviours.Add(this);
				Send("Awake");
			}
			if (m_enabled && !onEnableSent && !destroyed && m_gameObject.Live)
			{
				onEnableSent = true;
				Send("OnEnable");
			}
		}

		internal void Deactivate()
		{
			if (onEnableSent)
			{
				onEnableSent = false;
				Send("OnDisable");
			}
		}

		// OnDestroy for a behaviour that woke; its coroutines stop.
		internal override void Kill()
		{
			if (awoken && !destroyed)
				Send("OnDestroy");
			base.Kill();
			PlayerLoop.s_behaviours.Remove(this);
			PlayerLoop.StopCoroutines(this);
		}

		// Finds a message handler by name, public or private, on the most derived type that declares it;
		// a method taking as many parameters as given is preferred, else one taking none.
		internal MethodInfo FindMethod(string name, int argCount)
		{
			var key = (GetType(), name, argCount);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type t = GetType(); t != null && t != typeof(Behaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && (n == argCount || n == 0) && (found == null || n == argCount))
						found = m;
				}
			s_methods[key] = found;
			return found;
		}

		// Calls a message if the behaviour has it; exceptions are logged as the engine does.
		// A handler returning IEnumerator (such as Start) runs as a coroutine.
		internal void Send(string method, params object[] args)
		{
			args = args ?? new object[0];
			MethodInfo m = FindMethod(method, args.Length);
			if (m == null)
				return;
			try
			{
				object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
				IEnumerator routine = result as IEnumerator;
				MonoBehaviour mb = this as MonoBehaviour;
				if (routine != null && mb != null)
					mb.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e, this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine's first step now, the rest from the player loop; the routine stops with the object.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", this);
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			PlayerLoop.s_coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			PlayerLoop.s_invokes.Add(new PlayerLoop.Invocation { target = this, method = methodName, due = Time.time + time });
		}
	}
}
