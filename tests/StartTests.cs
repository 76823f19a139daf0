/*
 * Tests the game's start-up by building the start scene and stepping PlayerLoop until
 * GameMain.loadedOK is set, then checking GameMain's statics and Lua globals. The constructor
 * clears the player loop and the game's static state, copies Data/ into a per-instance temp
 * directory and points StartScene at that copy. Dispose clears the same state again and deletes
 * the directory.
 */
using System;
using System.IO;
using System.Reflection;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// The start from the example's scene through GameMain (job 1), a client reset (job 2) and the
/// message box (job 4), over a copy of the repository's Data/ so the cache beside it is the test's.
/// </summary>
public class StartTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for each test, so each test gets its own directory and copy of
	/// the data.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "starttests-" + Guid.NewGuid().ToString("N"));

	public StartTests()
	{
		// Clearing state before copying means nothing left by an earlier test in this process
		// carries into this one.
		PlayerLoop.Reset();
		ResetGame();
		string from = StartScene.FindDataPath();
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			// Keeps each file's path relative to the source, so the copy has the same layout under
			// dir/Data.
			string to = Path.Combine(dir, "Data", Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		StartScene.SetPaths(Path.Combine(dir, "Data"));
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		ResetGame();
		// Runs after the reset, and the recursive delete also removes anything written into the
		// copy during the test.
		Directory.Delete(dir, true);
	}

	// The script engine, GameMain's statics and GameConfig's cached paths go, as in a new process.
	static void ResetGame()
	{
		if (LuaScriptMgr.Instance != null)
		{
			LuaScriptMgr.Instance.Destroy();
		}
		// These statics are non-public, so reflection is the only way to null them. Setting inited
		// to false as well puts GameConfig back to its unset state.
		foreach (string name in new[] { "_luapath", "_dataPath", "_dataPathWWW", "_cachePath" })
		{
			typeof(GameConfig).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		typeof(GameConfig).GetField("inited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		GameMain.Instance = null;
		GameMain.audioPool = GameMain.effectPool = null;
		GameMain.loadedOK = GameMain.clientReset = false;
		GameMain.firstRun = true;
	}

	static void RunUntilLoaded()
	{
		// Stops after at most 100 steps of 1/30 s (about 3.3 s of simulated time). The assert
		// after the loop makes a stalled load fail instead of hang.
		for (int i = 0; i < 100 && !GameMain.loadedOK; i++)
		{
			PlayerLoop.Step(1f / 30);
		}
		Assert.True(GameMain.loadedOK);
	}

	static object[] EntryRoots()
	{
		// The three globals come back in order as an object array, so they can be compared
		// directly with GameMain's fields.
		return LuaScriptMgr.lua.DoString("return UIRoot, AniUIRoot, TopUIRoot");
	}

	[Fact]
	public void StartSceneRunsToLuaEntryWithTheThreeRoots()
	{
		GameMain main = StartScene.Build();
		UITexture cover = main.fengmianGo.GetComponent<UITexture>();
		RunUntilLoaded();

		Assert.Same(main, GameMain.Instance);
		Assert.Equal("http://127.0.0.1:8203", GameConfig.FileServerURL);
		Assert.Same(GameObject.Find("UI Root"), GameMain.uiRoot);
		Assert.NotNull(GameMain.aniUIRoot.GetComponent<UIRoot>());
		Assert.NotNull(GameMain.topUIRoot.GetComponent<UIRoot>());
		Assert.Equal(new object[] { GameMain.uiRoot, GameMain.aniUIRoot, GameMain.topUIRoot }, EntryRoots());
		Assert.Equal("LoginJPG", cover.mainTexture.name);
		Assert.NotNull(GameMain.uiRoot.GetComponentInChildren<GameStartUI>());
		Assert.Equal("emo_07", ResourceManager.LoadGO("Atlas_Word", true, false).GetComponent<UIAtlas>().spriteList[7].name);
	}

	[Fact]
	public void ClientResetThenAReloadedSceneReplacesRootsAndKeepsTheScripts()
	{
		GameMain first = StartScene.Build();
		RunUntilLoaded();
		GameObject[] oldRoots = { GameMain.uiRoot, GameMain.aniUIRoot, GameMain.topUIRoot };
		LuaState state = LuaScriptMgr.lua;
		state.DoString("kept = 42");

		LuaHelper.ClientReset();
		GameMain second = StartScene.Build();
		UITexture cover = second.fengmianGo.GetComponent<UITexture>();
		// A single step is enough for the cover texture to be set but not for loading to finish.
		// Destroyed Unity objects compare equal to null through UnityEngine's overloaded ==.
		PlayerLoop.Step(1f / 30);
		Assert.NotNull(cover.mainTexture);
		Assert.False(GameMain.loadedOK);
		Assert.True(first == null);
		Assert.All(oldRoots, root => Assert.True(root == null));

		RunUntilLoaded();
		Assert.Same(second, GameMain.Instance);
		Assert.False(GameMain.firstRun);
		Assert.False(GameMain.clientReset);
		Assert.Same(state, LuaScriptMgr.lua);
		// Lua numbers come back as double, so the comparison needs 42.0 and not 42.
		Assert.Equal(42.0, state.DoString("return kept")[0]);
		Assert.Equal(new object[] { GameMain.uiRoot, GameMain.aniUIRoot, GameMain.topUIRoot }, EntryRoots());
		Assert.DoesNotContain(GameMain.aniUIRoot, oldRoots);
	}

	[Fact]
	public void MessageBoxShowsTheTextAndYesReachesTheStartScript()
	{
		StartScene.Build();
		RunUntilLoaded();

		GameMain.showMessage("网络连接失败");
		SimpleMessageUI box = GameMain.uiRoot.GetComponentInChildren<SimpleMessageUI>();
		Assert.Equal("网络连接失败", box.messageLabel.text);
		PlayerLoop.Step(1f / 30);
		UICamera.Notify(box.btYes.gameObject, "OnClick", null);
		object[] ev = LuaScriptMgr.lua.DoString("return GameStartUI.lastEvent, GameStartUI.lastArg");
		// The start script stores the event as a Lua number (hence the double) and the arg as the
		// clicked box's object.
		Assert.Equal(10.0, ev[0]);
		Assert.Same(box.gameObject, ev[1]);
	}
}
