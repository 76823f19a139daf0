// Stand-in for the Unity engine: UnityEngine.Font, CharacterInfo and FontStyle (advance widths from the font file's cmap and hmtx tables).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Requested characters get only a width, the file's advance scaled to the size; Unity renders
	/// glyphs into a texture and fills more CharacterInfo fields.
	/// </summary>
	public sealed class Font : Object
	{
		readonly byte[] m_data;
		readonly HashSet<string> m_requested = new HashSet<string>();

		internal Font(byte[] data)
		{
			m_data = data;
		}

		public void RequestCharactersInTexture(string characters, int size, FontStyle style)
		{
			foreach (char ch in characters)
				m_requested.Add(ch + ":" + size + ":" + style);
		}

		// As the engine, only characters requested at that size and style are known.
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			info = new CharacterInfo();
			if (!m_requested.Contains(ch + ":" + size + ":" + style))
				return false;
			int advance = Advance(ch);
			if (advance < 0)
				return false;
			info.width = (float)Math.Round(advance * size / (double)U16(Table("head") + 18));
			return true;
		}

		// Advance of a character in font units (TrueType/OpenType cmap format 4), -1 if the file can't tell.
		int Advance(char ch)
		{
			int cmap = Table("cmap"), hhea = Table("hhea"), hmtx = Table("hmtx");
			if (cmap < 0 || hhea < 0 || hmtx < 0 || Table("head") < 0)
				return -1;
			int glyph = 0;
			for (int i = 0; i < U16(cmap + 2); i++)
			{
				int sub = cmap + (int)U32(cmap + 8 + i * 8);
				if (U16(sub) != 4)
					continue;
				int segX2 = U16(sub + 6), ends = sub + 14, starts = ends + segX2 + 2, deltas = starts + segX2, offsets = deltas + segX2;
				for (int s = 0; s < segX2; s += 2)
				{
					int start = U16(starts + s);
					if (ch > U16(ends + s))
						continue;
					if (ch >= start)
					{
						int ro = U16(offsets + s);
						glyph = ro == 0 ? ch : U16(offsets + s + ro + (ch - start) * 2);
						if (glyph != 0)
							glyph = (glyph + U16(deltas + s)) & 0xFFFF;
					}
					break;
				}
				break;
			}
			int metrics = U16(hhea + 34);
			return U16(hmtx + 4 * Math.Min(glyph, metrics - 1));
		}

		int Table(string tag)
		{
			if (m_data == null || m_data.Length < 12)
				return -1;
			for (int i = 0; i < U16(4); i++)
			{
				int rec = 12 + 16 * i;
				if (m_data[rec] == tag[0] && m_data[rec + 1] == tag[1] && m_data[rec + 2] == tag[2] && m_data[rec + 3] == tag[3])
					return (int)U32(rec + 8);
			}
			return -1;
		}

		int U16(int at) { return m_data[at] << 8 | m_data[at + 1]; }
		uint U32(int at) { return (uint)(U16(at) << 16 | U16(at + 2)); }
	}

	public struct CharacterInfo
	{
		public float width;
	}

	public enum FontStyle
	{
		/// <summary>
		/// Only Normal exists here; Unity's FontStyle also has Bold, Italic and BoldAndItalic.
		/// </summary>
		Normal,
	}
}
