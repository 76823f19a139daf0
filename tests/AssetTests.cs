using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LuaInterface;
using UnityEngine;
using Xunit;

// A component the test prefabs are made of.
public class AssetProbe : MonoBehaviour
{
	public int count;
}

/// <summary>
/// Config, local-mode assets, user-action reports and downloaded images, over a temp Data folder and a
/// loopback HTTP listener.
/// </summary>
public class AssetTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "assets-" + Guid.NewGuid().ToString("N"));
	readonly List<string> logs = new List<string>();
	readonly List<string> requests = new List<string>();
	HttpListener listener;
	int status = 200;

	// A PNG header of a 40x30 image.
	static readonly byte[] Png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 40, 0, 0, 0, 30, 8, 2, 0, 0, 0 };

	public AssetTests()
	{
		PlayerLoop.Reset();
		Directory.CreateDirectory(dir);
		Application.dataPath = Path.Combine(dir, "Data");
		Application.persistentDataPath = Path.Combine(dir, "Persistent");
		Application.logMessageReceived += (condition, stack, type) => logs.Add(condition);
		foreach (string f in new[] { "inited", "_dataPath", "_cachePath", "_dataPathWWW" })
		{
			typeof(GameConfig).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, f == "inited" ? (object)false : null);
		}
		typeof(AssetFileManager).GetField("_platformPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		((IDictionary)typeof(HCGlobal).GetField("s_GlobalTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		((IDictionary)typeof(AssetBundleManager).GetField("fileMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		AssetBundleManager.localResources.Clear();
		AssetBundleManager.ClearPreloadedGameObjects();
		ResourceManager.ClearCache();
		GameConfig.LocalMode = true;
		GameConfig.LogMode = true;
		GameConfig.Version = "1.0";
		GameConfig.DebugMode = true;
	}

	public void Dispose()
	{
		if (listener != null)
		{
			listener.Close();
		}
		PlayerLoop.Reset();
		GameMain.Instance = null;
		Directory.Delete(dir, true);
	}

	string Write(string path, string text)
	{
		return Write(path, Encoding.UTF8.GetBytes(text));
	}

	string Write(string path, byte[] data)
	{
		string file = Path.Combine(dir, "Data", path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, data);
		return file;
	}

	// The game's entry component, kept from running its start-up: coroutines of the code run on it.
	static GameMain StartMain()
	{
		GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
		main.enabled = false;
		GameMain.Instance = main;
		return main;
	}

	static void Frames(Func<bool> until)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!until() && DateTime.Now < end)
		{
			PlayerLoop.Step(0.02f);
			Thread.Sleep(5);
		}
	}

	// Answers every request with the bytes of the Data file named by its path, or with "hello", after the status set.
	string Serve()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					HttpListenerContext c = listener.GetContext();
					lock (requests)
					{
						requests.Add(c.Request.RawUrl);
					}
					string file = Path.Combine(dir, "Data", c.Request.Url.AbsolutePath.TrimStart('/'));
					byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("hello");
					c.Response.StatusCode = status;
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}
			catch (Exception)
			{
			}
		}) { IsBackground = true }.Start();
		return "http://127.0.0.1:" + port;
	}

	// Job 3: config.txt keys land in GameConfig and HCGlobal, comments and lines without a key are skipped,
	// a stored DebugMode preference beats the file.
	[Fact]
	public void ConfigKeysLandInGameConfigAndGlobals()
	{
		Write("StreamingAssets/config.txt", "#Version=9.9\r\nVersion=1.2\r\nDebugMode=false\r\nnokey\r\n=1\r\ncatrack=http://h/a?b=c\r\nLocalMode=true\r\n");
		GameConfig.loadConfig();
		Assert.Equal("1.2", GameConfig.Version);
		Assert.Equal(120, GameConfig.VersionInt);
		Assert.Equal("1.2", HCGlobal.getGlobalValue("Version"));
		Assert.Equal("http://h/a?b=c", HCGlobal.getGlobalValue("catrack"));
		Assert.Equal("2", HCGlobal.getGlobalValue("API_VERSION"));
		Assert.Equal("", HCGlobal.getGlobalValue("#Version"));
		Assert.False(GameConfig.DebugMode);
		Assert.Contains("key value not pairs :nokey", logs);
		Assert.Contains("key value not pairs :=1", logs);

		PlayerPrefs.SetString("lop_DebugMode", "true");
		GameConfig.loadConfig();
		Assert.True(GameConfig.DebugMode);
	}

	// On the Android stand-in the config is read from the APK's assets.
	[Fact]
	public void ConfigIsReadFromTheApkOnAndroid()
	{
		string apk = Path.Combine(dir, "app.apk");
		using (ZipArchive zip = ZipFile.Open(apk, ZipArchiveMode.Create))
		{
			using (StreamWriter w = new StreamWriter(zip.CreateEntry("assets/config.txt").Open()))
			{
				w.Write("LocalMode=false\r\nVersion=2.3.4");
			}
		}
		Application.platform = RuntimePlatform.Android;
		Application.dataPath = apk;
		GameConfig.loadConfig();
		Assert.False(GameConfig.LocalMode);
		Assert.Equal(234, GameConfig.VersionInt);
	}

	void WriteResources()
	{
		Write("Resources/filelist", "Main.prefab\nUI/Main.prefab\nAtlas_Word.prefab\nAtlas/Atlas_Word.prefab\nAtlas_Word.png\nAtlas/Atlas_Word.png\nNotes.txt\nText/Notes.txt\n");
		Write("Resources/UI/Main.prefab", "Main: AssetProbe\nMain.AssetProbe.count = 3\n");
		Write("Resources/Atlas/Atlas_Word.prefab", "Atlas_Word: AssetProbe\n");
		Write("Resources/Atlas/Atlas_Word.png", Png);
		Write("Resources/Text/Notes.txt", "\uFEFFsome notes");
	}

	// Job 9: local mode, Init reads Resources/filelist; sync and coroutine loads, preload, existence, a miss logged.
	[Fact]
	public void LocalModeLoadsResourcesThroughTheFileList()
	{
		WriteResources();
		GameMain main = StartMain();
		main.StartCoroutine(AssetBundleManager.Init());
		Frames(() => AssetBundleManager.ready);
		Assert.True(AssetBundleManager.ready);

		GameObject prefab = (GameObject)LuaHelper.LoadGo("Main", true);
		AssetProbe root = prefab.GetComponent<AssetProbe>();
		Assert.Equal(3, root.count);
		Assert.Null(GameObject.Find("Main"));

		UnityEngine.Object[] result = new UnityEngine.Object[1];
		main.StartCoroutine(AssetBundleManager.LoadGameObject("Main", typeof(GameObject), result, true));
		Frames(() => result[0] != null);
		Assert.Same(prefab, result[0]);

		// The atlas prefab is taken over the picture of the same name beside it.
		Assert.NotNull(ResourceManager.LoadGO("Atlas_Word", true, false).GetComponent<AssetProbe>());

		AssetBundleManager.PreloadGameObject("Notes", null, true);
		Assert.True(AssetBundleManager.IsGameObjectPreloaded("Notes"));
		Assert.Equal("some notes", ((TextAsset)AssetBundleManager.LoadGameObjectSync("Notes", typeof(TextAsset), true)).text);

		Assert.True(AssetBundleManager.IsResourceExists("Main"));
		Assert.False(AssetBundleManager.IsResourceExists("Nope"));
		Assert.Null(ResourceManager.Load("Nope", true));
		Assert.Contains("Not found Nope", logs);

		// a miss through the coroutine or the preload is logged, not thrown
		Assert.False(AssetBundleManager.LoadGameObject("Nope", typeof(GameObject), result, true).MoveNext());
		AssetBundleManager.PreloadGameObject("Nope", null, true);
		Assert.False(AssetBundleManager.IsGameObjectPreloaded("Nope"));
	}

	// Job 17: a step is reported once to the catrack URL, and kept in userAction.cache across initUserActionData.
	[Fact]
	public void UserActionStepReportedOnceAndKept()
	{
		string url = Serve();
		HCGlobal.setGlobalValue("catrack", url + "/catrack?game=1");
		HCGlobal.setGlobalValue("Version", "1.2");
		StartMain();
		FileManager.initUserActionData();
		FileManager.finishUserActionOneStep(3);
		Frames(() => FileManager.userActionDataArr.Contains(3));
		FileManager.finishUserActionOneStep(3);
		PlayerLoop.RunFrames(5, 0.02f);

		Assert.Single(requests);
		Assert.StartsWith("/catrack?game=1&action=3&cid=", requests[0]);
		Assert.Contains("&version=1.2&model=Windows32&", requests[0]);
		FileManager.userActionDataArr.Clear();
		FileManager.initUserActionData();
		Assert.Equal(new List<int> { 3 }, FileManager.userActionDataArr);
	}

	// A failed report is logged and not stored, so the step is sent again later.
	[Fact]
	public void FailedReportIsSentAgain()
	{
		string url = Serve();
		HCGlobal.setGlobalValue("catrack", url + "/catrack?");
		StartMain();
		FileManager.initUserActionData();
		status = 500;
		FileManager.finishUserActionOneStep(7);
		Frames(() => logs.Exists(l => l.StartsWith("httpGet error:")));
		Assert.Contains(logs, l => l.EndsWith("error=500 Internal Server Error"));
		Assert.Empty(FileManager.userActionDataArr);

		status = 200;
		FileManager.finishUserActionOneStep(7);
		Frames(() => FileManager.userActionDataArr.Contains(7));
		Assert.Equal(2, requests.FindAll(r => r.Contains("action=7&")).Count);
	}

	// Negative steps are not reported in the LOP scene, which LoadMap loads from its scene file.
	[Fact]
	public void NegativeStepsAreSkippedInTheGameScene()
	{
		Write("Scenes/LOP.unity", "World: AssetProbe\nWorld.AssetProbe.count = 9\n");
		string url = Serve();
		HCGlobal.setGlobalValue("catrack", url + "/catrack?");
		StartMain();
		LuaHelper.LoadMap("LOP");
		Frames(() => !AssetBundleManager.loadingScene);
		Assert.Equal("LOP", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(9, GameObject.Find("World").GetComponent<AssetProbe>().count);

		FileManager.finishUserActionOneStep(-1);
		FileManager.finishUserActionOneStep(4);
		Frames(() => FileManager.userActionDataArr.Contains(4));
		Assert.Single(requests);
		Assert.Contains("action=4", requests[0]);
	}

	// Job 26, images: a download is handed to the script and saved to the cache, which getImageFromCache reads
	// back; a reply that is not an image is logged as a format error and not saved.
	[Fact]
	public void ImagesDownloadedCachedAndRejected()
	{
		Write("pic.png", Png);
		string url = Serve();
		StartMain();
		LuaState lua = new LuaState();
		LuaFunction func = (LuaFunction)lua.DoString("return function(tex, p) seen = p; seenTex = tex end")[0];
		Assert.Null(LuaHelper.getImageFromCache("img/pic.png"));

		LuaHelper.getImageFromUrl(url + "/pic.png", func, "param", true, "img/pic.png");
		Frames(() => lua.DoString("return seen")[0] != null);
		Assert.Equal("param", lua.DoString("return seen")[0]);
		Assert.Equal(40, ((Texture2D)lua.DoString("return seenTex")[0]).width);
		Texture2D cached = LuaHelper.getImageFromCache("img/pic.png");
		Assert.Equal(40, cached.width);
		Assert.Equal(30, cached.height);

		LuaHelper.getImageFromUrl(url + "/none.png", func, "param", true, "img/none.png");
		Frames(() => logs.Contains("image format error"));
		Assert.Contains("image format error", logs);
		Assert.Null(ResourceManager.ReadFileFromCachePath("img/none.png"));
		lua.Close();
	}

	// Job 26: a server id reply is stored as it is or unpacked from PIPLZ, an error stores "0"; the
	// local login image reaches the script.
	[Fact]
	public void ServerIdStoredAndLoginTextureHandedToTheScript()
	{
		Write("plain", "s12");
		Write("packed", LZMA.Compress(Encoding.UTF8.GetBytes("s34")));
		Write("Resources/LoginJPG.png", Png);
		string url = Serve();
		StartMain();
		foreach (string[] step in new[] { new[] { "plain", "s12" }, new[] { "packed", "s34" }, new[] { "none", "0" } })
		{
			status = step[1] == "0" ? 500 : 200;
			LuaHelper.httpRequest(url + "/" + step[0], false, 0);
			Frames(() => PlayerPrefs.GetString("SERVER_ID") == step[1]);
			Assert.Equal(step[1], PlayerPrefs.GetString("SERVER_ID"));
		}

		LuaState lua = new LuaState();
		LuaHelper.SetLoginTexture((LuaFunction)lua.DoString("return function(tex) seenTex = tex end")[0], null);
		Frames(() => lua.DoString("return seenTex")[0] != null);
		Assert.Equal(40, ((Texture2D)lua.DoString("return seenTex")[0]).width);
		lua.Close();
	}

	// Job 18: CrashReport posts each logged error to config.txt's CrashURL, and nothing for other logs.
	[Fact]
	public void CrashReportPostsLoggedErrors()
	{
		new GameObject("crash").AddComponent<CrashReport>();
		Write("StreamingAssets/config.txt", "CrashURL=" + Serve() + "/crash\r\n");
		GameConfig.loadConfig();
		Debug.Log("fine");
		Debug.LogError("boom");
		Frames(() => requests.Count > 0);
		PlayerLoop.RunFrames(5, 0.02f);
		Assert.Equal(new[] { "/crash" }, requests);
	}
}
