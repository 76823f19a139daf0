// Stand-in for NGUI: Localization (only the members the game calls).
using UnityEngine;

/// <summary>
/// Languages are the columns after the first of the header line of Resources/Localization (CSV, as
/// NGUI reads it). The chosen one is kept in PlayerPrefs "Language"; before any choice it is the
/// first known language.
/// </summary>
public static class Localization
{
	public static string[] knownLanguages
	{
		get
		{
			TextAsset asset = Resources.Load<TextAsset>("Localization");
			if (asset == null) return null;
			string header = asset.text.Split('\n')[0].Trim();
			string[] cols = header.Split(',');
			if (cols.Length < 2) return null;
			string[] langs = new string[cols.Length - 1];
			for (int i = 1; i < cols.Length; ++i) langs[i - 1] = cols[i].Trim();
			return langs;
		}
	}

	public static string language
	{
		get
		{
			if (PlayerPrefs.HasKey("Language")) return PlayerPrefs.GetString("Language");
			string[] langs = knownLanguages;
			return (langs != null) ? langs[0] : null;
		}
		set
		{
			string[] langs = knownLanguages;
			if (langs != null && System.Array.IndexOf(langs, value) >= 0) PlayerPrefs.SetString("Language", value);
		}
	}
}
