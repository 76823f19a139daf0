// Stand-in for the Unity engine: UnityEngine.Resources, ResourceRequest and TextAsset; assets are files under <dataPath>/Resources/ (assets/Resources/ in the APK on Android).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		// Loaded assets per file, so a path gives the same object until UnloadUnusedAssets.
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		static void ResetStatics()
		{
			s_cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		// The file is <path>.<ext> (or <path> itself) under <dataPath>/Resources, or under assets/Resources in
		// the APK when dataPath is one (Android), the file part matched without case; the first candidate
		// whose asset fits the type wins.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.GetFileName(path);
			foreach (string f in Candidates(path))
			{
				string fn = Path.GetFileName(f);
				if (!fn.Equals(file, StringComparison.OrdinalIgnoreCase) && !Path.GetFileNameWithoutExtension(fn).Equals(file, StringComparison.OrdinalIgnoreCase))
					continue;
				Object asset;
				if (!s_cache.TryGetValue(f, out asset) || asset == null)
					asset = s_cache[f] = LoadAsset(fn, f.Contains("!/") ? new WWW("jar:file://" + f).bytes : File.ReadAllBytes(f));
				asset = Fit(asset, systemTypeInstance);
				if (asset != null)
					return asset;
			}
			return null;
		}

		// The files of the folder holding <path>, as file paths or as "apk!/entry".
		static IEnumerable<string> Candidates(string path)
		{
			string dir = Path.GetDirectoryName("Resources/" + path);
			if (File.Exists(Application.dataPath))
			{
				using (ZipArchive apk = ZipFile.OpenRead(Application.dataPath))
					return apk.Entries.Where(e => Path.GetDirectoryName(e.FullName) == "assets/" + dir).Select(e => Application.dataPath + "!/" + e.FullName).ToList();
			}
			dir = Path.Combine(Application.dataPath, dir);
			return Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// The stand-in reads at once; a coroutine yielding the request goes on in the next frame.
		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, null);
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest(Load(path, type));
		}

		// Forgets what was loaded; objects still referenced stay valid, later loads read the files again.
		public static AsyncOperation UnloadUnusedAssets()
		{
			s_cache.Clear();
			return new AsyncOperation { done = true };
		}

		// The asset type follows the file extension: prefab/scene text, text or bytes, image, sound, font.
		internal static Object LoadAsset(string fileName, byte[] data)
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			Object asset;
			switch (Path.GetExtension(fileName).ToLowerInvariant())
			{
				case ".prefab":
				case ".unity":
					List<GameObject> roots = Prefab.Parse(Encoding.UTF8.GetString(data), name);
					return roots.Count > 0 ? roots[0] : null;
				case "":
				case ".txt":
				case ".bytes":
					asset = new TextAsset(data);
					break;
				case ".png":
				case ".jpg":
				case ".jpeg":
					Texture2D tex = new Texture2D(2, 2);
					if (!tex.LoadImage(data))
						return null;
					asset = tex;
					break;
				case ".wav":
					asset = new AudioClip(data);
					break;
				case ".ttf":
				case ".otf":
					asset = new Font(data);
					break;
				default:
					return null;
			}
			asset.name = name;
			return asset;
		}

		// The asset if it is of the type asked for (any type when null), or that component of a prefab.
		internal static Object Fit(Object asset, Type type)
		{
			if (asset == null || type == null || type.IsInstanceOfType(asset))
				return asset;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			return null;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		readonly Object m_asset;

		internal ResourceRequest(Object asset)
		{
			m_asset = asset;
			done = true;
		}

		public Object asset { get { return m_asset; } }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
		}

		// The text is UTF-8 without its byte order mark.
		public string text { get { return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_bytes; } }
	}
}
