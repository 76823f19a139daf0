// Stand-in for the Unity engine: UnityEngine.AssetBundle and AssetBundleCreateRequest; a bundle is a zip archive whose entries are its assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		// Bundles not yet unloaded, where scene loads look for their scene.
		internal static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();

		readonly List<string> m_names = new List<string>();
		readonly Dictionary<string, byte[]> m_entries = new Dictionary<string, byte[]>();
		readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

		static void ResetStatics()
		{
			s_loaded.Clear();
		}

		// Every entry by name, each asset loaded from it once; the whole archive is read at once.
		AssetBundle(byte[] binary)
		{
			using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
			{
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					if (e.FullName.EndsWith("/"))
						continue;
					MemoryStream ms = new MemoryStream();
					using (Stream s = e.Open())
						s.CopyTo(ms);
					m_names.Add(e.FullName);
					m_entries[e.FullName] = ms.ToArray();
				}
			}
			s_loaded.Add(this);
		}

		// Unloading drops the archive; with true the assets taken from it are destroyed as well.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in m_assets.Values)
					if (o != null)
						DestroyImmediate(o);
			m_entries.Clear();
			m_names.Clear();
			m_assets.Clear();
			s_loaded.Remove(this);
			DestroyImmediate(this);
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, null);
		}

		// An asset by its file name without extension (or its path in the archive), without case.
		public Object LoadAsset(string name, Type type)
		{
			foreach (string entry in m_names)
			{
				string plain = entry.Substring(0, entry.Length - Path.GetExtension(entry).Length);
				if (!Path.GetFileName(plain).Equals(name, StringComparison.OrdinalIgnoreCase) && !plain.Equals(name, StringComparison.OrdinalIgnoreCase))
					continue;
				Object asset = Resources.Fit(Entry(entry), type);
				if (asset != null)
					return asset;
			}
			return null;
		}

		public Object[] LoadAllAssets()
		{
			var all = new List<Object>();
			foreach (string entry in m_names)
			{
				Object asset = Entry(entry);
				if (asset != null)
					all.Add(asset);
			}
			return all.ToArray();
		}

		Object Entry(string entry)
		{
			Object asset;
			if (!m_assets.TryGetValue(entry, out asset) || asset == null)
				asset = m_assets[entry] = Resources.LoadAsset(Path.GetFileName(entry), m_entries[entry]);
			return asset;
		}

		// The text of a scene entry (".unity") with that name, or null.
		internal string SceneText(string name)
		{
			foreach (string entry in m_names)
				if (entry.EndsWith(".unity", StringComparison.OrdinalIgnoreCase) && Path.GetFileNameWithoutExtension(entry).Equals(name, StringComparison.OrdinalIgnoreCase))
					return System.Text.Encoding.UTF8.GetString(m_entries[entry]);
			return null;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return LoadFromMemory(File.ReadAllBytes(path));
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			return new AssetBundleCreateRequest(LoadFromFile(path));
		}

		// Null, with an error logged, for bytes that are not a zip archive.
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try
			{
				return new AssetBundle(binary);
			}
			catch (Exception e) when (e is InvalidDataException || e is ArgumentNullException)
			{
				Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
				return null;
			}
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			return new AssetBundleCreateRequest(LoadFromMemory(binary));
		}
	}

	// The stand-in loads at once; a coroutine yielding the request goes on in the next frame.
	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle m_bundle;

		internal AssetBundleCreateRequest(AssetBundle bundle)
		{
			m_bundle = bundle;
			done = true;
		}

		public AssetBundle assetBundle { get { return m_bundle; } }
	}
}
