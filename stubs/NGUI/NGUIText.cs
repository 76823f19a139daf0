// Stand-in for NGUI: NGUIText (only the members the game calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}

	/// <summary>Size of the rect the last label printed into.</summary>
	public static int rectWidth;
	public static int rectHeight;

	/// <summary>Markup state while printing: flags for [b] [i] [u] [s] [sub] [sup] and the colour stack.</summary>
	internal class Markup
	{
		public bool[] flags = new bool[6];
		public List<Color> colors = new List<Color>();
	}

	static readonly string[] mTags = { "b", "i", "u", "s", "sub", "sup" };

	/// <summary>
	/// Length of the markup symbol at index ([b], [/u], [-], [c], [url=...], [rrggbb], [rrggbbaa]
	/// and so on), or 0 if there is none. With a Markup, the symbol is applied to it.
	/// </summary>
	internal static int ParseSymbol(string text, int index, Markup m)
	{
		int end = (text[index] == '[') ? text.IndexOf(']', index) : -1;
		if (end < 0) return 0;
		string tag = text.Substring(index + 1, end - index - 1);
		int len = end - index + 1;
		bool close = tag.StartsWith("/");
		int f = Array.IndexOf(mTags, close ? tag.Substring(1) : tag);
		if (f >= 0)
		{
			if (m != null) m.flags[f] = !close;
			return len;
		}
		if (tag == "-")
		{
			if (m != null && m.colors.Count > 1) m.colors.RemoveAt(m.colors.Count - 1);
			return len;
		}
		if (tag == "c" || tag == "/c" || tag == "/url" || tag.StartsWith("url=")) return len;
		uint v;
		if ((tag.Length == 6 || tag.Length == 8) && uint.TryParse(tag, NumberStyles.HexNumber, null, out v))
		{
			if (m != null)
			{
				// Six digits keep the alpha of the colour below; eight carry their own alpha.
				float a = m.colors[m.colors.Count - 1].a;
				if (tag.Length == 8)
				{
					a *= (v & 255) / 255f;
					v >>= 8;
				}
				m.colors.Add(new Color((v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f, a));
			}
			return len;
		}
		return 0;
	}

	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		for (int i = 0; i < text.Length; )
		{
			int n = ParseSymbol(text, i, null);
			if (n > 0) text = text.Remove(i, n);
			else ++i;
		}
		return text;
	}
}
