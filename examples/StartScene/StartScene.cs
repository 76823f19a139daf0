// Host of the start scene: builds the objects the engine would load from it and runs the player loop.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class StartScene
{
	/// <summary>
	/// The repository's Data/ folder, found above the program or the current directory; null if none.
	/// </summary>
	public static string FindDataPath()
	{
		foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string data = Path.Combine(dir.FullName, "Data");
				if (File.Exists(Path.Combine(data, "StreamingAssets", "config.txt")))
				{
					return data;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Paths as the desktop player has them: the data folder, and the Cache/ folder beside it for
	/// persistent data (GameConfig.cachePath is the same folder there).
	/// </summary>
	public static void SetPaths(string dataPath)
	{
		Application.dataPath = dataPath;
		Application.persistentDataPath = Path.GetFullPath(Path.Combine(dataPath, "..", "Cache"));
		Directory.CreateDirectory(Application.persistentDataPath);
	}

	/// <summary>
	/// The start scene's objects: "UI Root" with its camera and "logo", and GameMain with its cover, a
	/// child holding an empty UITexture (GetComponentInChildren finds it only while it is active).
	/// </summary>
	public static GameMain Build()
	{
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = uiRoot.transform;
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		new GameObject("logo").transform.parent = uiRoot.transform;

		GameObject cover = new GameObject("fengmian");
		cover.AddComponent<UITexture>();
		GameObject main = new GameObject("GameMain");
		cover.transform.parent = main.transform;
		GameMain gameMain = main.AddComponent<GameMain>();
		gameMain.fengmianGo = cover;
		return gameMain;
	}

	/// <summary>
	/// Runs the start scene for the number of frames given (default 300), paced at
	/// Application.targetFrameRate, then quits.
	/// </summary>
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		string dataPath = FindDataPath();
		if (dataPath == null)
		{
			Console.Error.WriteLine("Data/StreamingAssets/config.txt not found above " + AppContext.BaseDirectory);
			return 1;
		}
		SetPaths(dataPath);
		Build();

		Stopwatch clock = Stopwatch.StartNew();
		double due = 0;
		for (int i = 0; i < frames; i++)
		{
			float delta = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			PlayerLoop.Step(delta);
			due += delta;
			int wait = (int)((due - clock.Elapsed.TotalSeconds) * 1000);
			if (wait > 0)
			{
				Thread.Sleep(wait);
			}
		}
		Console.WriteLine("frames=" + Time.frameCount + " GameMain.loadedOK=" + GameMain.loadedOK);
		PlayerLoop.Quit();
		return GameMain.loadedOK ? 0 : 2;
	}
}
