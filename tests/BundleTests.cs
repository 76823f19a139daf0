/*
 * Exercises the Android bundle mode of the game's asset code against a temporary folder. The
 * constructor points Application at that folder, clears cached config paths and manager state
 * through reflection, and fills an in-memory map of APK entries: zipped bundles, one
 * LZMA-compressed bundle, a Lua package and a binary clientFiles.xml. Init writes those entries,
 * plus a versions.xml of their MD5s, into a zip at dataPath and runs AssetBundleManager.Init by
 * stepping PlayerLoop frames. Serve copies the entries, with per-test changes, into a folder that
 * a FileServer exposes, and the update and OBB checks are aimed at its Url. Dispose stops the
 * server and restores the statics the constructor changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 10-13 and 16: bundle mode on the Android stand-in (built-in files in an APK zip), hot update, bundles on
// demand and the OBB check against the file server stand-in.
public class BundleTests : IDisposable
{
	/// <summary>
	/// Each test instance gets its own folder, so files from one test never reach another; Dispose
	/// deletes it whole.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "bundletests-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// cache is the persistent path; served sits under dir/srv, the FileServer root, so a request
	/// for P/Android/x reaches served/x, matching the project and platform arguments the tests pass
	/// to CheckUpdate.
	/// </summary>
	readonly string cache, served;
	// APK entries under assets/ (versions.xml is made from them)
	readonly Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();
	/// <summary>
	/// Started only by Serve and otherwise null, which Dispose checks before stopping it.
	/// </summary>
	FileServer server;

	public BundleTests()
	{
		PlayerLoop.Reset();
		cache = dir + "/cache";
		served = dir + "/srv/P/Android";
		Directory.CreateDirectory(cache);
		Directory.CreateDirectory(served);
		// The platform and Application paths must be set before ResetPaths, which clears the
		// cached path fields so that GameConfig works them out again from these values rather than
		// keeping a folder from an earlier test.
		Application.platform = RuntimePlatform.Android;
		Application.dataPath = dir + "/game.apk";
		Application.persistentDataPath = cache;
		ResetPaths();
		GameConfig.LocalMode = false;
		GameConfig.ObbMode = false;
		// Taken after ResetPaths, so GetLuaPath is worked out from this test's folder.
		Static(typeof(AssetBundleManager), "luaPath", GameConfig.GetLuaPath());
		AssetBundleManager.clearAll();
		AssetBundleManager.ClearPreloadedGameObjects();
		ObbDownloader.ObbReady = false;
		ObbDownloader.updateStatus = 0;
		// The entry component is disabled so its own start-up does not run; it only hosts the
		// coroutines started through Run.
		GameMain.Instance = new GameObject("GameMain").AddComponent<GameMain>();
		GameMain.Instance.enabled = false;

		assets["clientFiles.xml"] = ClientFiles();
		assets["Pub/hero.unz"] = Bundle("hero", "hero:\n  body: UISprite\n  atlas: UIAtlas\nbody.UISprite.mAtlas = atlas\natlas.UIAtlas.material = ui_mat\n");
		// The only bundle stored LZMA-compressed; the hot update test decompresses it to build a
		// patch and names the patch by the MD5 of these compressed bytes.
		assets["Pub/common.dat"] = Compress(Bundle("common", "common:\n"));
		assets["Pub/dp_ghost.unz"] = Bundle("ghost", "ghost:\n");
		assets["Pub/keep.unz"] = Bundle("keep", "keep:\n");
		assets["Font/GameFont.unz"] = Bundle("GameFont", "GameFont:\n");
		// Latin1 maps each char to one byte, so \x89 stays a single byte; UTF-8 would write two
		// and break the header. CachedTextureFillsTheAtlasMaterial expects this texture to be 3
		// wide.
		assets["Tex/ui_tex.unz"] = Zip(("ui_tex.png", Encoding.Latin1.GetBytes("\x89PNG\r\n\x1a\n\0\0\0\rIHDR\0\0\0\x03\0\0\0\x01")));
		assets["Scenes/Town.unz"] = Zip(("Town.unity", Bytes("TownHall:\n")));
		// The second name climbs out of the package folder;
		// LuaPackageExtractedOnlyWhenItsVersionChanges checks that nothing is written to
		// cache/evil.lua.
		assets["Lua/luascripts.dat"] = Package(("main.lua", "print('v1')"), ("../evil.lua", "x"));
	}

	/// <summary>
	/// Puts back the values the constructor changed, so a test that runs later starts in local mode
	/// with the default version.
	/// </summary>
	public void Dispose()
	{
		if (server != null)
		{
			server.Stop();
		}
		AssetBundleManager.clearAll();
		AssetBundleManager.ClearPreloadedGameObjects();
		PlayerLoop.Reset();
		GameMain.Instance = null;
		GameConfig.LocalMode = true;
		GameConfig.ObbMode = false;
		GameConfig.Version = "1.0";
		ObbDownloader.ObbReady = false;
		// Cleared again so that no cached path keeps pointing into the folder deleted next.
		ResetPaths();
		Directory.Delete(dir, true);
	}

	static void ResetPaths()
	{
		foreach (string field in new string[] { "_cachePath", "_dataPath", "_dataPathWWW", "_luapath" })
		{
			Static(typeof(GameConfig), field, null);
		}
		Static(typeof(GameConfig), "inited", false);
		Static(typeof(AssetFileManager), "_platformPath", null);
	}

	/// <summary>
	/// Public is included in the flags, so both public and private statics can be set. GetField
	/// gives null for a name that does not exist, and SetValue on that null throws.
	/// </summary>
	static void Static(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	/// <summary>
	/// Unlike a plain loop, this fails the test after 30 s instead of going on with unfinished
	/// work. Each pass runs one 0.02 s frame and sleeps briefly so that background downloads can
	/// progress.
	/// </summary>
	static void StepUntil(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(30);
		while (!done())
		{
			Assert.True(DateTime.Now < end, "timed out");
			PlayerLoop.Step(0.02f);
			Thread.Sleep(1);
		}
	}

	// Runs a coroutine on GameMain, stepping frames until it ends.
	static void Run(IEnumerator routine)
	{
		// Then flips done only after the wrapped routine ends, because yielding an IEnumerator
		// makes the outer coroutine wait for it.
		bool done = false;
		GameMain.Instance.StartCoroutine(Then(routine, () => done = true));
		StepUntil(() => done);
	}

	static IEnumerator Then(IEnumerator routine, Action after)
	{
		yield return routine;
		after();
	}

	static byte[] Bytes(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}

	static string Md5(byte[] data)
	{
		// Lower-case hex, the same form used for the versions entries and for the patch file name
		// built in the hot update test.
		return Convert.ToHexStringLower(MD5.HashData(data));
	}

	static byte[] Compress(byte[] data)
	{
		// The level is set before each call, so every compressed bundle is made with the same
		// setting.
		LZMA.SetCompressLevel(5);
		return LZMA.Compress(data);
	}

	static byte[] Zip(params (string name, byte[] data)[] entries)
	{
		MemoryStream ms = new MemoryStream();
		// leaveOpen keeps ms usable after the archive is disposed. The archive writes its central
		// directory on dispose, so ToArray must come after the using block, or the zip would be
		// incomplete.
		using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
		{
			foreach ((string name, byte[] data) in entries)
			{
				using (Stream s = zip.CreateEntry(name, CompressionLevel.NoCompression).Open())
				{
					s.Write(data, 0, data.Length);
				}
			}
		}
		return ms.ToArray();
	}

	// A bundle with one prefab.
	static byte[] Bundle(string name, string prefab)
	{
		return Zip((name + ".prefab", Bytes(prefab)));
	}

	static byte[] Package(params (string name, string text)[] files)
	{
		PackageFile pkg = new PackageFile();
		foreach ((string name, string text) in files)
		{
			pkg.AddFile(name, Bytes(text));
		}
		MemoryStream ms = new MemoryStream();
		pkg.Save(ms);
		return ms.ToArray();
	}

	// Dependencies: hero needs common and caches its atlas textures; extra is listed here but in no versions.xml;
	// material ui_mat takes _MainTex from the bundle Tex/ui_tex; one dynamic font bundle and one keep bundle.
	static byte[] ClientFiles()
	{
		MemoryStream ms = new MemoryStream();
		MyBinaryWriter w = new MyBinaryWriter(ms);
		// Two leading ints with the value 1, written before the bundle list.
		w.WriteInt(1);
		w.WriteInt(1);
		// Each row is a bundle path followed by its dependencies. Pub/extra appears in no
		// versions.xml, and Pub/big only gets a file when UnloadQueueDropsBundlesPastTheCap adds
		// one.
		string[][] bundles = { new[] { "Pub/hero", "Pub/common" }, new[] { "Pub/common" }, new[] { "Pub/dp_ghost" }, new[] { "Scenes/Town" }, new[] { "Pub/extra" }, new[] { "Pub/big" } };
		w.WriteInt(bundles.Length);
		foreach (string[] b in bundles)
		{
			w.WriteUTF(b[0]);
			// For {"Pub/hero", "Pub/common"} this writes "Pub/hero", a count of 1, "Pub/common",
			// and then the three flag bytes 1, 0, 0.
			w.WriteInt(b.Length - 1);
			for (int i = 1; i < b.Length; i++)
			{
				w.WriteUTF(b[i]);
			}
			// The first flag byte is 1 only for Pub/hero, the bundle that caches its atlas
			// textures.
			w.Write(new byte[] { (byte)(b[0] == "Pub/hero" ? 1 : 0), 0, 0 });
		}
		// One material entry: ui_mat, one texture property, _MainTex, taken from bundle
		// Tex/ui_tex.
		w.WriteInt(1);
		w.WriteUTF("ui_mat");
		w.Write((byte)1);
		w.WriteUTF("_MainTex");
		w.WriteUTF("Tex/ui_tex");
		// One font entry mapping GameFont to its bundle, then an empty list, then one keep bundle.
		w.WriteInt(1);
		w.WriteUTF("GameFont");
		w.WriteUTF("Font/GameFont");
		w.WriteInt(0);
		w.WriteInt(1);
		w.WriteUTF("Pub/keep");
		w.Flush();
		return ms.ToArray();
	}

	/// <summary>
	/// Layout: the BIND marker, the entry count, then each path with the lower-case MD5 of its
	/// bytes.
	/// </summary>
	static byte[] Versions(Dictionary<string, byte[]> files)
	{
		MemoryStream ms = new MemoryStream();
		MyBinaryWriter w = new MyBinaryWriter(ms);
		w.Write(Bytes("BIND"));
		w.WriteInt(files.Count);
		foreach (KeyValuePair<string, byte[]> file in files)
		{
			w.WriteUTF(file.Key);
			w.WriteUTF(Md5(file.Value));
		}
		w.Flush();
		return ms.ToArray();
	}

	// Writes the APK (assets/ entries plus their versions.xml) and runs bundle-mode Init.
	void Init()
	{
		// The APK is written only on the first Init of a test, so later Init calls reuse it. A
		// change to assets made after that point never reaches the APK.
		if (!File.Exists(Application.dataPath))
		{
			using (ZipArchive apk = ZipFile.Open(Application.dataPath, ZipArchiveMode.Create))
			{
				// Computed before its own key is added, so versions.xml does not list itself. The
				// key is removed again afterwards so that Serve and later Versions calls leave it
				// out.
				assets["versions.xml"] = Versions(assets);
				foreach (KeyValuePair<string, byte[]> file in assets)
				{
					using (Stream s = apk.CreateEntry("assets/" + file.Key).Open())
					{
						s.Write(file.Value, 0, file.Value.Length);
					}
				}
				assets.Remove("versions.xml");
			}
		}
		Run(AssetBundleManager.Init());
		Assert.True(AssetBundleManager.ready);
	}

	// The server folder: the built-in files as they are, then the given changes (null removes a file).
	void Serve(params (string path, byte[] data)[] changes)
	{
		// The built-in files are written first, so a null change deletes a file that was copied
		// here just before.
		foreach (KeyValuePair<string, byte[]> file in assets)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(served + "/" + file.Key));
			File.WriteAllBytes(served + "/" + file.Key, file.Value);
		}
		foreach ((string path, byte[] data) in changes)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(served + "/" + path));
			if (data == null)
			{
				File.Delete(served + "/" + path);
			}
			else
			{
				File.WriteAllBytes(served + "/" + path, data);
			}
		}
		server = new FileServer(dir + "/srv");
		server.Start(0);
	}

	[Fact]
	public void InitLoadsPrefabWithDependenciesAndCountsReferences()
	{
		// Init alone loads the keep and font bundles named at the end of clientFiles.xml.
		Init();
		Assert.NotNull(AssetBundleManager.GetLoadedAssetBundle("Pub/keep"));
		Assert.NotNull(AssetBundleManager.GetLoadedAssetBundle("Font/GameFont"));
		Assert.True(AssetBundleManager.IsResourceExists("hero"));
		Assert.False(AssetBundleManager.IsResourceExists("nothing"));

		UnityEngine.Object[] result = new UnityEngine.Object[1];
		Run(AssetBundleManager.LoadGameObject("hero", typeof(GameObject), result, false));
		// The child comes from the indented line in the hero prefab text.
		Assert.Equal("body", ((GameObject)result[0]).transform.GetChild(0).name);
		AssetBundle hero = AssetBundleManager.GetLoadedAssetBundle("Pub/hero");
		AssetBundle common = AssetBundleManager.GetLoadedAssetBundle("Pub/common");
		Assert.NotNull(common);

		// a second reference through the sync loader, dropped again after loading
		Assert.NotNull(AssetBundleManager.LoadGameObjectSync("hero", typeof(GameObject), true));
		// The sync loader reuses the bundle object that is already loaded rather than opening the
		// file again.
		Assert.Same(hero, AssetBundleManager.GetLoadedAssetBundle("Pub/hero"));

		// the last reference sends the bundle and its dependency to the unload queue; a new load takes them back
		AssetBundleManager.UnloadAssetBundle("Pub/hero", true);
		// After the last release, lookups give null for hero and also for its dependency common.
		// Yet the reload below returns the same objects, so queued bundles are held rather than
		// destroyed.
		Assert.Null(AssetBundleManager.GetLoadedAssetBundle("Pub/hero"));
		Assert.Null(AssetBundleManager.GetLoadedAssetBundle("Pub/common"));
		Run(AssetBundleManager.LoadAssetBundle("Pub/hero"));
		Assert.Same(hero, AssetBundleManager.GetLoadedAssetBundle("Pub/hero"));
		Assert.Same(common, AssetBundleManager.GetLoadedAssetBundle("Pub/common"));
	}

	[Fact]
	public void UnloadQueueDropsBundlesPastTheCap()
	{
		// A stored, uncompressed entry of 31,457,280 bytes, enough that big and ghost queued
		// together exceed the cap. big is released first, so it is the one dropped: its reload is
		// a new object, while ghost comes back unchanged.
		assets["Pub/big.unz"] = Zip(("big.bytes", new byte[30 * 1024 * 1024]));
		Init();
		Run(AssetBundleManager.LoadAssetBundle("Pub/big"));
		Run(AssetBundleManager.LoadAssetBundle("Pub/dp_ghost"));
		AssetBundle big = AssetBundleManager.GetLoadedAssetBundle("Pub/big");
		AssetBundle ghost = AssetBundleManager.GetLoadedAssetBundle("Pub/dp_ghost");
		AssetBundleManager.UnloadAssetBundle("Pub/big", true);
		AssetBundleManager.UnloadAssetBundle("Pub/dp_ghost", true);

		// over 30 MB queued is past the cap: the oldest release goes until the rest fits
		Run(AssetBundleManager.LoadAssetBundle("Pub/big"));
		Run(AssetBundleManager.LoadAssetBundle("Pub/dp_ghost"));
		Assert.NotSame(big, AssetBundleManager.GetLoadedAssetBundle("Pub/big"));
		Assert.Same(ghost, AssetBundleManager.GetLoadedAssetBundle("Pub/dp_ghost"));
	}

	[Fact]
	public void PreloadAndSyncLoadFindTheSameDpBundle()
	{
		Init();
		// Preloading is reported at once, and preloaded only after frames run. The bundle file is
		// Pub/dp_ghost while the prefab is named ghost.
		AssetBundleManager.PreloadGameObject("ghost", typeof(GameObject), false);
		Assert.True(AssetBundleManager.IsGameObjectPreloading("ghost"));
		StepUntil(() => AssetBundleManager.GetPreloadedCount() == 1);
		Assert.True(AssetBundleManager.IsGameObjectPreloaded("ghost"));
		UnityEngine.Object ghost = AssetBundleManager.LoadGameObjectSync("ghost", typeof(GameObject), false);
		Assert.Equal("ghost", ghost.name);
		UnityEngine.Object[] result = new UnityEngine.Object[1];
		Run(AssetBundleManager.LoadGameObject("ghost", typeof(GameObject), result, false));
		Assert.Same(ghost, result[0]);
	}

	[Fact]
	public void SceneBundleLoadsTheScene()
	{
		Init();
		LuaHelper.LoadMap("Town");
		StepUntil(() => !AssetBundleManager.loadingScene);
		Assert.Equal("Town", SceneManager.GetActiveScene().name);
		Assert.NotNull(GameObject.Find("TownHall"));
		// Once the scene is loaded, its bundle is no longer held as loaded.
		Assert.Null(AssetBundleManager.GetLoadedAssetBundle("Scenes/Town"));
		Assert.False(AssetBundleManager.loadingScene);
	}

	[Fact]
	public void CachedTextureFillsTheAtlasMaterial()
	{
		Init();
		// The sprite's atlas comes from the mAtlas reference in the hero prefab, and the atlas
		// material is ui_mat. LoadCachedTexture fills its _MainTex from Tex/ui_tex, as the
		// material entry in clientFiles.xml lists.
		GameObject hero = (GameObject)UnityEngine.Object.Instantiate(AssetBundleManager.LoadGameObjectSync("hero", typeof(GameObject), false));
		UIAtlas atlas = hero.GetComponentInChildren<UISprite>().atlas;
		Assert.True(AssetBundleManager.ContainsCachedTexture("hero"));
		AssetBundleManager.LoadCachedTexture(hero, "hero");
		Texture tex = atlas.spriteMaterial.GetTexture("_MainTex");
		Assert.Equal("ui_tex", tex.name);
		Assert.Equal(3, tex.width);
	}

	[Fact]
	public void LuaPackageExtractedOnlyWhenItsVersionChanges()
	{
		Init();
		string main = cache + "/LuaCode/main.lua";
		Assert.Equal("print('v1')", File.ReadAllText(main));
		Assert.False(File.Exists(cache + "/evil.lua"));
		Assert.Equal(Md5(assets["Lua/luascripts.dat"]), File.ReadAllText(cache + "/luaversion"));

		// With an unchanged version, the second Init leaves the edited file alone; setting the
		// recorded version to v2 makes the third Init extract again and overwrite the edit.
		File.WriteAllText(main, "edited");
		AssetBundleManager.clearAll();
		Init();
		Assert.Equal("edited", File.ReadAllText(main));

		AssetFileManager.versionsTable["Lua/luascripts.dat"] = "v2";
		AssetBundleUpdator.SaveVersions();
		AssetBundleManager.clearAll();
		Init();
		Assert.Equal("print('v1')", File.ReadAllText(main));
		Assert.Equal("v2", File.ReadAllText(cache + "/luaversion"));

		// a package that fails to load records no version, so the next start extracts it
		Directory.CreateDirectory(cache + "/Lua");
		// An empty copy in the cache is the package that fails to load, so luaversion stays v2.
		// Once it is deleted, the APK copy loads and v3 is recorded.
		File.WriteAllBytes(cache + "/Lua/luascripts.dat", new byte[0]);
		AssetFileManager.versionsTable["Lua/luascripts.dat"] = "v3";
		AssetBundleUpdator.SaveVersions();
		AssetBundleManager.clearAll();
		Init();
		Assert.Equal("v2", File.ReadAllText(cache + "/luaversion"));
		File.Delete(cache + "/Lua/luascripts.dat");
		AssetBundleManager.clearAll();
		Init();
		Assert.Equal("v3", File.ReadAllText(cache + "/luaversion"));
	}

	[Fact]
	public void HotUpdateListsDownloadsAndAppliesUpdatesAndPatches()
	{
		Init();
		byte[] hero = Bundle("hero", "hero:\n  cape: UISprite\n");
		byte[] oldCommon = LZMA.Decompress(assets["Pub/common.dat"]);
		byte[] newCommon = Bundle("common", "common:\n  rock:\n");
		// DiffFile works on the uncompressed old and new bundles. The patch is named after the MD5
		// of the compressed .dat that the client holds.
		File.WriteAllBytes(dir + "/old", oldCommon);
		File.WriteAllBytes(dir + "/new", newCommon);
		Assert.True(LZMA.DiffFile(dir + "/old", dir + "/new", dir + "/patch"));
		byte[] patch = File.ReadAllBytes(dir + "/patch");
		string patchName = "Pub/common.dat." + Md5(assets["Pub/common.dat"]) + ".patch";
		Serve(("Pub/hero.unz", hero), ("Pub/common.dat", Compress(newCommon)), (patchName, patch), ("Pub/dp_ghost.unz", null));
		Directory.CreateDirectory(served + ".versions");
		// The server's versions list for client version 1.0 equals the built-in one, so only the
		// changes given to Serve count as updates.
		File.WriteAllBytes(served + ".versions/1.0", Versions(assets));

		Run(AssetBundleUpdator.CheckUpdate(server.Url.TrimEnd('/'), "P", "Android"));
		Assert.Equal(1, AssetBundleUpdator.updateStatus);
		// Three changes: hero replaced, common patched, and dp_ghost removed. The size counts only
		// hero and the patch, so common travels as its patch and the removal costs nothing.
		Assert.Equal(3, AssetBundleUpdator.getUpdateCount());
		Assert.Equal(hero.Length + patch.Length, AssetBundleUpdator.getUpdateTotalSize());

		Run(AssetBundleUpdator.DoDownload());
		Assert.Equal(1, AssetBundleUpdator.updateStatus);
		// The removed bundle leaves the versions table during the download. Only the two files
		// with data, hero and the patch, wait in update_tmp as pending changes.
		Assert.False(AssetFileManager.versionsTable.ContainsKey("Pub/dp_ghost.unz"));
		Assert.Equal(2, new MyBinaryReader(new MemoryStream(File.ReadAllBytes(cache + "/pending_changes"))).readInt());
		Assert.Equal(2, Directory.GetFiles(cache + "/update_tmp").Length);

		Run(AssetBundleUpdator.DoApplyChanges());
		Assert.Equal(1, AssetBundleUpdator.updateStatus);
		Assert.Equal(hero, File.ReadAllBytes(cache + "/Pub/hero.unz"));
		// The patched common in the cache holds the uncompressed bundle bytes, while the server
		// holds the compressed form.
		Assert.Equal(newCommon, File.ReadAllBytes(cache + "/Pub/common.dat"));
		Assert.False(File.Exists(cache + "/pending_changes"));
		GameObject loaded = (GameObject)AssetBundleManager.LoadGameObjectSync("hero", typeof(GameObject), true);
		Assert.Equal("cape", loaded.transform.GetChild(0).name);
	}

	[Fact]
	public void CorruptDownloadIsRecordedForTheNextRun()
	{
		Init();
		Serve(("Pub/hero.unz", Bundle("hero", "hero:\n  cape:\n")));
		Run(AssetBundleUpdator.CheckUpdate(server.Url.TrimEnd('/'), "P", "Android"));
		Assert.Equal(1, AssetBundleUpdator.getUpdateCount());
		Run(AssetBundleUpdator.DoDownload());
		foreach (string tmp in Directory.GetFiles(cache + "/update_tmp"))
		{
			// Damaging the downloaded files before the apply step makes verification fail.
			File.WriteAllText(tmp, "damaged on disk");
		}

		Run(AssetBundleUpdator.DoApplyChanges());
		Assert.Equal(-2, AssetBundleUpdator.updateStatus);
		Assert.StartsWith("Verify file failed", AssetBundleUpdator.updateErrorMessage);

		// the next run asks the server again and gets the file listed anew
		AssetBundleManager.clearAll();
		Init();
		// The failed entry is missing from the versions table after restart, so the next check
		// lists hero again.
		Assert.False(AssetFileManager.versionsTable.ContainsKey("Pub/hero.unz"));
		Run(AssetBundleUpdator.CheckUpdate(server.Url.TrimEnd('/'), "P", "Android"));
		Assert.Equal(1, AssetBundleUpdator.getUpdateCount());
	}

	[Fact]
	public void BundleMissingFromVersionsIsFetchedSavedAndRecorded()
	{
		Init();
		byte[] extra = Bundle("extra", "extra:\n");
		Serve(("Pub/extra.unz", extra));
		// CheckUpdate sets the server that an on-demand load uses for a bundle that appears in
		// clientFiles.xml but in no versions.xml.
		Run(AssetBundleUpdator.CheckUpdate(server.Url.TrimEnd('/'), "P", "Android"));

		UnityEngine.Object[] result = new UnityEngine.Object[1];
		Run(AssetBundleManager.LoadGameObject("extra", typeof(GameObject), result, true));
		Assert.Equal("extra", result[0].name);
		Assert.Equal(extra, File.ReadAllBytes(cache + "/Pub/extra.unz"));
		Assert.Equal(Md5(extra), AssetFileManager.versionsTable["Pub/extra.unz"]);

		// the new entry reaches versions.xml within ten seconds
		float saved = Time.time + 11f;
		StepUntil(() => Time.time > saved && File.Exists(cache + "/versions.xml"));
		Run(AssetFileManager.LoadVersions());
		Assert.Equal(Md5(extra), AssetFileManager.versionsTable["Pub/extra.unz"]);

		// a new client version takes back the built-in entries that the cache lacks, from the APK
		AssetFileManager.versionsTable.Remove("Pub/keep.unz");
		AssetBundleUpdator.SaveVersions();
		// With a new client version, LoadVersions restores keep from the APK, while extra, which
		// exists only in the cache, keeps its recorded MD5.
		GameConfig.Version = "2.0";
		Run(AssetFileManager.LoadVersions());
		Assert.Equal(Md5(assets["Pub/keep.unz"]), AssetFileManager.versionsTable["Pub/keep.unz"]);
		Assert.Equal(Md5(extra), AssetFileManager.versionsTable["Pub/extra.unz"]);
	}

	[Fact]
	public void ObbSizeComesFromTheServerAndFinishMarksItReady()
	{
		GameConfig.ObbMode = true;
		string obb = "lop_" + GameConfig.FirmwareVersion + "_Android.obb";
		ObbDownloader.InitPathInfo();
		Assert.Equal(cache + "/Android/obb/" + obb, ObbDownloader.obbFilePath);
		Assert.False(ObbDownloader.ObbReady);

		Serve((obb, new byte[1234]));
		// The server has no iPhone folder, so that check fails with status -2; the Android one
		// reads the size of the served file.
		Run(ObbDownloader.CheckObb(server.Url.TrimEnd('/'), "P", "iPhone"));
		Assert.Equal(-2, ObbDownloader.updateStatus);
		Run(ObbDownloader.CheckObb(server.Url.TrimEnd('/'), "P", "Android"));
		Assert.Equal(1, ObbDownloader.updateStatus);
		Assert.Equal(1234, ObbDownloader.getFileSize());
		Assert.Equal(server.Url + "P/Android/" + obb, typeof(ObbDownloader).GetField("obbFileURL", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));

		File.WriteAllText(cache + "/luaversion", "old");
		// finish deletes luaversion. With the flag cleared afterwards, InitPathInfo alone sets
		// ObbReady again, so the ready state outlasts a restart.
		ObbDownloader.finish();
		Assert.False(File.Exists(cache + "/luaversion"));
		ObbDownloader.ObbReady = false;
		ObbDownloader.InitPathInfo();
		Assert.True(ObbDownloader.ObbReady);
	}
}
