// Stand-in for NGUI: UILabel (only the members the game calls).
using System;
using UnityEngine;

/// <summary>
/// Prints its text into geometry as NGUI does: one quad (4 vertices, 4 colours) per visible
/// character, four for a fake-bold one, plus one line quad per character under [u] or [s]. Spaces
/// give quads only under a line. Text starts at the rect's top left and moves by the pivot.
/// </summary>
public class UILabel : UIWidget
{
	[HideInInspector] public string mText = "";
	[HideInInspector] public UIFont mFont;
	[HideInInspector] public int mFontSize = 16;
	[HideInInspector] public FontStyle mFontStyle;
	[HideInInspector] public NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[HideInInspector] public int mMaxLineCount;

	/// <summary>The project's hook: applied to the text before it is printed.</summary>
	public Func<string, string> processSymbolText;

	Action mSymbolOffset;
	Vector2 mPrintedSize;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			mChanged = true;
		}
	}

	public int fontSize { get { return mFontSize; } }
	public FontStyle fontStyle { get { return mFontStyle; } }
	public UIFont bitmapFont { get { return mFont; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; mChanged = true; } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; mChanged = true; } }
	public string processedText { get { return (processSymbolText != null) ? processSymbolText(mText) : mText; } }
	public Vector2 printedSize { get { UpdateGeometry(); return mPrintedSize; } }

	/// <summary>The project's hook: callback runs each time the geometry has been built.</summary>
	public void SetSymbolOffset(Action callback)
	{
		mSymbolOffset = callback;
	}

	protected virtual void LateUpdate()
	{
		UpdateGeometry();
	}

	public void UpdateGeometry()
	{
		if (!mChanged) return;
		mChanged = false;
		NGUIText.rectWidth = mWidth;
		NGUIText.rectHeight = mHeight;
		UIGeometry geo = new UIGeometry();
		string s = processedText;
		NGUIText.Markup m = new NGUIText.Markup();
		m.colors.Add(mColor);
		float x = 0f, top = 0f, maxWidth = 0f, size = mFontSize;
		int lines = 1, lineStart = 0;
		for (int i = 0; i <= s.Length; ++i)
		{
			int n = (i < s.Length) ? NGUIText.ParseSymbol(s, i, m) : 0;
			if (n > 0)
			{
				i += n - 1;
				continue;
			}
			char ch = (i < s.Length) ? s[i] : '\n';
			float w = (ch == '\n') ? 0f : GlyphWidth(ch);
			if (ch == '\n' || (mWidth > 0 && x > 0f && x + w > mWidth))
			{
				Align(geo, lineStart, x);
				maxWidth = Math.Max(maxWidth, x);
				if (i == s.Length || (mMaxLineCount > 0 && lines == mMaxLineCount)) break;
				++lines;
				top -= size;
				x = 0f;
				lineStart = geo.verts.size;
				if (ch == '\n') continue;
			}
			Color c = m.colors[m.colors.Count - 1];
			bool line = m.flags[2] || m.flags[3];
			if (ch != ' ')
			{
				// Fake bold draws the glyph four times, a quarter unit apart.
				for (int q = 0, qmax = m.flags[0] ? 4 : 1; q < qmax; ++q)
				{
					float d = (qmax == 1) ? 0f : (q - 1.5f) * 0.25f;
					AddQuad(geo, x + d, top - size, x + w + d, top, c);
				}
			}
			else if (line) AddQuad(geo, x, top - size, x + w, top, c);
			if (line)
			{
				float ly = m.flags[3] ? top - size * 0.5f : top - size;
				AddQuad(geo, x, ly - 1f, x + w, ly + 1f, c);
			}
			x += w;
		}
		mPrintedSize = new Vector2(maxWidth, lines * size);

		Vector2 po = pivotOffset;
		float fx = Mathf.Round(Mathf.Lerp(0f, -mWidth, po.x));
		float fy = Mathf.Round(Mathf.Lerp(mHeight, 0f, po.y) + Mathf.Lerp(mPrintedSize.y - mHeight, 0f, po.y));
		for (int i = 0; i < geo.verts.size; ++i)
		{
			geo.verts.buffer[i].x += fx;
			geo.verts.buffer[i].y += fy;
		}
		geometry = geo;
		if (mSymbolOffset != null) mSymbolOffset();
	}

	float GlyphWidth(char ch)
	{
		CharacterInfo info;
		Font font = (mFont != null) ? mFont.dynamicFont : null;
		if (font != null)
		{
			font.RequestCharactersInTexture(ch.ToString(), mFontSize, mFontStyle);
			if (font.GetCharacterInfo(ch, out info, mFontSize, mFontStyle)) return info.width;
		}
		// Without a font: half the size for western characters, the full size for wide ones.
		return (ch < 0x2e80) ? mFontSize * 0.5f : mFontSize;
	}

	/// <summary>Moves the finished line's vertices for the alignment (Automatic follows the pivot).</summary>
	void Align(UIGeometry geo, int start, float lineWidth)
	{
		int col = (int)mPivot % 3;
		float f = 0f;
		if (mAlignment == NGUIText.Alignment.Center || (mAlignment == NGUIText.Alignment.Automatic && col == 1)) f = 0.5f;
		else if (mAlignment == NGUIText.Alignment.Right || (mAlignment == NGUIText.Alignment.Automatic && col == 2)) f = 1f;
		float dx = Mathf.Round((mWidth - lineWidth) * f);
		for (int i = start; i < geo.verts.size; ++i) geo.verts.buffer[i].x += dx;
	}

	static void AddQuad(UIGeometry geo, float x0, float y0, float x1, float y1, Color c)
	{
		geo.verts.Add(new Vector3(x0, y0));
		geo.verts.Add(new Vector3(x0, y1));
		geo.verts.Add(new Vector3(x1, y1));
		geo.verts.Add(new Vector3(x1, y0));
		for (int i = 0; i < 4; ++i) geo.cols.Add(c);
	}
}
