// Stand-in for the Unity engine: UnityEngine.GUI, GUISkin, GUIStyle and GUIContent; controls are recorded, not drawn, and a host or test can click one by its text.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public sealed class GUISkin
	{
		public GUIStyle label { get; } = new GUIStyle();
		public GUIStyle button { get; } = new GUIStyle();
		public GUIStyle toggle { get; } = new GUIStyle();
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public static class GUI
	{
		// Stand-in hook (not engine API): the text of every control of the latest OnGUI pass, in call order.
		public static readonly List<string> controls = new List<string>();
		static string s_Click;
		static int s_ClickFrame = -1;
		static int s_Frame = -1;

		// Stand-in hook (not engine API): the Button or Toggle with this text is clicked in the next OnGUI pass.
		public static void Click(string text)
		{
			s_Click = text;
			s_ClickFrame = -1;
		}

		// Records a control; true when it is the one clicked for this pass. A click not used in its pass is dropped.
		static bool Record(string text)
		{
			if (Time.frameCount != s_Frame)
			{
				s_Frame = Time.frameCount;
				controls.Clear();
				if (s_ClickFrame != -1)
				{
					s_Click = null;
				}
				s_ClickFrame = s_Frame;
			}
			controls.Add(text);
			if (s_Click != null && s_Click == text)
			{
				s_Click = null;
				return true;
			}
			return false;
		}

		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = new Color(1, 1, 1, 1);

		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content.text); }
		public static bool Toggle(Rect position, bool value, string text) { return Record(text) ? !value : value; }
		public static void Box(Rect position, string text) { Record(text); }
		public static void Label(Rect position, string text) { Record(text); }
		public static bool Button(Rect position, string text) { return Record(text); }

		static void ResetStatics()
		{
			controls.Clear();
			s_Click = null;
			s_ClickFrame = -1;
			s_Frame = -1;
			skin = new GUISkin();
			color = new Color(1, 1, 1, 1);
		}
	}
}
