// Stand-in for the Unity engine's own frame loop (not Unity API): hosts and tests step frames, quit and reset with it.
// Also UnityEngine.Time, Coroutine, WaitForSeconds and AsyncOperation, which the loop drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour target;
			internal string method;
			internal float due;
		}

		internal static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<Object> s_pendingDestroy = new List<Object>();

		// One frame: Start for new behaviours, due Invokes, FixedUpdate, Update, coroutines, LateUpdate,
		// OnGUI, then the objects given to Destroy during the frame go.
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			Each(null);
			foreach (Invocation i in s_invokes.ToArray())
				if (i.due <= Time.time)
				{
					s_invokes.Remove(i);
					if (i.target != null)
						i.target.Send(i.method);
				}
			Each("FixedUpdate");
			Each("Update");
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.done && c.Ready)
					c.Advance();
			s_coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			Each("OnGUI");
			while (s_pendingDestroy.Count > 0)
			{
				Object o = s_pendingDestroy[0];
				s_pendingDestroy.RemoveAt(0);
				o.DestroyNow();
			}
		}

		public static void RunFrames(int n, float deltaTime)
		{
			for (int i = 0; i < n; i++)
				Step(deltaTime);
		}

		// Start runs once, before a behaviour's first frame message.
		static void Each(string method)
		{
			foreach (Behaviour b in s_behaviours.ToArray())
			{
				if (!b.isActiveAndEnabled)
					continue;
				if (!b.started)
				{
					b.started = true;
					b.Send("Start");
				}
				if (method != null && b.isActiveAndEnabled)
					b.Send(method);
			}
		}

		// A message to every active scene behaviour (OnLevelWasLoaded, for instance).
		internal static void Broadcast(string method, params object[] args)
		{
			foreach (Behaviour b in s_behaviours.ToArray())
				if (b.isActiveAndEnabled)
					b.Send(method, args);
		}

		internal static void StopCoroutines(Behaviour owner)
		{
			foreach (Coroutine c in s_coroutines)
				if (c.owner == owner)
					c.done = true;
		}

		// OnApplicationQuit to every behaviour on an active scene object, then every object is destroyed.
		public static void Quit()
		{
			foreach (Behaviour b in s_behaviours.ToArray())
				if (!b.destroyed && b.gameObject.Live)
					b.Send("OnApplicationQuit");
			DestroyScene();
		}

		static void DestroyScene()
		{
			foreach (GameObject go in GameObject.SceneRoots())
				go.DestroyNow();
			s_pendingDestroy.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
		}

		// Between tests: the scene goes, and every type of this assembly resets its statics through its
		// own static ResetStatics() (Time, Application, PlayerPrefs cache, and the other stand-ins).
		public static void Reset()
		{
			DestroyScene();
			GameObject.s_all.Clear();
			s_behaviours.Clear();
			foreach (Type t in typeof(PlayerLoop).Assembly.GetTypes())
			{
				MethodInfo m = t.GetMethod("ResetStatics", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null && !t.ContainsGenericParameters)
					m.Invoke(null, null);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1;

		internal static void Advance(float delta)
		{
			frameCount++;
			deltaTime = delta * timeScale;
			time += deltaTime;
			realtimeSinceStartup += delta;
		}

		static void ResetStatics()
		{
			deltaTime = time = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}

	// Waits in scaled time.
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal bool done;

		public virtual bool isDone { get { return done; } }
	}

	// A running routine: nested IEnumerators run on its own stack; it resumes after Update once what it
	// yielded is over (a frame for null or a number, scaled seconds, another coroutine, an operation, a WWW).
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		int m_frame;
		float m_until;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			m_stack.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				if (owner.destroyed)
					done = true;
				if (done || Time.frameCount <= m_frame)
					return false;
				if (m_wait is WaitForSeconds)
					return Time.time >= m_until;
				if (m_wait is Coroutine)
					return ((Coroutine)m_wait).done;
				if (m_wait is AsyncOperation)
					return ((AsyncOperation)m_wait).isDone;
				if (m_wait is WWW)
					return ((WWW)m_wait).isDone;
				return true;
			}
		}

		internal void Advance()
		{
			while (m_stack.Count > 0 && !done)
			{
				IEnumerator e = m_stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, owner);
					break;
				}
				if (!more)
				{
					m_stack.Pop();
					continue;
				}
				IEnumerator nested = e.Current as IEnumerator;
				if (nested != null)
				{
					m_stack.Push(nested);
					continue;
				}
				m_wait = e.Current;
				m_frame = Time.frameCount;
				WaitForSeconds w = m_wait as WaitForSeconds;
				if (w != null)
					m_until = Time.time + w.seconds;
				return;
			}
			done = true;
		}
	}
}
