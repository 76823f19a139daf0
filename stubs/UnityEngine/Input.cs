// Stand-in for the Unity engine: UnityEngine.Input, Touch, TouchPhase and KeyCode; a host or test feeds the device state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3,
		Canceled = 4,
	}

	public enum KeyCode
	{
		Return = 13,
		KeypadEnter = 271,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		// Held mouse buttons as -1 - button, held keys as their code.
		static HashSet<int> s_Held = new HashSet<int>();
		static HashSet<int> s_Now = new HashSet<int>();
		static HashSet<int> s_Before = new HashSet<int>();
		static int s_Frame = -1;

		// Stand-in feed (not engine API): the touches of the coming frames, as they stay until changed.
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches;
		}

		// Stand-in feed (not engine API): a mouse button or key goes down or up; GetMouseButtonDown/Up and
		// GetKeyDown report the change on the next frame that asks.
		public static void SetMouseButton(int button, bool down)
		{
			Set(-1 - button, down);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			Set((int)key, down);
		}

		static void Set(int code, bool down)
		{
			if (down)
			{
				s_Held.Add(code);
			}
			else
			{
				s_Held.Remove(code);
			}
		}

		// Takes the held state once per frame, so every query in a frame sees the same state and the one before.
		static bool Held(int code, bool thisFrame)
		{
			if (Time.frameCount != s_Frame)
			{
				s_Frame = Time.frameCount;
				s_Before = s_Now;
				s_Now = new HashSet<int>(s_Held);
			}
			return (thisFrame ? s_Now : s_Before).Contains(code);
		}

		// Settable by the host or a test (a stand-in addition).
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return s_Touches.Length; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_Touches.Length)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			return s_Touches[index];
		}

		public static bool GetKeyDown(KeyCode key) { return Held((int)key, true) && !Held((int)key, false); }
		public static bool GetMouseButton(int button) { return Held(-1 - button, true); }
		public static bool GetMouseButtonDown(int button) { return Held(-1 - button, true) && !Held(-1 - button, false); }
		public static bool GetMouseButtonUp(int button) { return !Held(-1 - button, true) && Held(-1 - button, false); }

		static void ResetStatics()
		{
			s_Touches = new Touch[0];
			s_Held.Clear();
			s_Now.Clear();
			s_Before.Clear();
			s_Frame = -1;
			mousePosition = new Vector3(0, 0, 0);
		}
	}
}
