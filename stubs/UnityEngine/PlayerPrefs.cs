// Stand-in for the Unity engine: UnityEngine.PlayerPrefs, kept in a plain file (PlayerPrefs.txt) in persistentDataPath:
// one "type<TAB>key<TAB>value" line a key, tabs, newlines and backslashes escaped.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_prefs;
		static string s_file;

		static Dictionary<string, object> Prefs
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_prefs != null && file == s_file)
					return s_prefs;
				s_file = file;
				s_prefs = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] f = line.Split('\t');
						if (f.Length != 3)
							continue;
						string value = Unescape(f[2]);
						s_prefs[Unescape(f[1])] = f[0] == "i" ? (object)int.Parse(value) : value;
					}
				return s_prefs;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Each set rewrites the whole file at once in this stub, whereas Unity keeps changes in
		/// memory and writes them to disk on Save or when the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			Prefs[key] = value;
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in s_prefs)
				sb.Append(p.Value is int ? "i" : "s").Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.ToString())).Append('\n');
			File.WriteAllText(s_file, sb.ToString());
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		// A missing key, or one holding another type, gives the default.
		public static int GetInt(string key)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static void SetInt(string key, int value) { Set(key, value); }

		public static string GetString(string key)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		static void ResetStatics()
		{
			s_prefs = null;
		}
	}
}
