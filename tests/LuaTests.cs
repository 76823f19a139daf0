/*
 * Runs game code and Lua scripts against each other and compares what each side sees. Run requires
 * a module and calls the function it returns, and Eval reads back one string expression. Serve
 * answers one HTTP request from the game, stepping frames until the game has handled the reply.
 * PlayerLoop steps drive components, tweens and coroutines throughout.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// The Lua bridge through the game's own code. Each test makes a new state that runs the main script
/// over a temp Lua folder holding the shipped scripts and those of tests/Lua.
/// </summary>
public class LuaTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "luatests-" + Guid.NewGuid().ToString("N"));

	public LuaTests()
	{
		PlayerLoop.Reset();
		string root = Path.GetDirectoryName(StartScene.FindDataPath());
		string lua = Path.Combine(dir, "StreamingAssets", "Lua");
		foreach (string from in new[] { Path.Combine(root, "Data", "StreamingAssets", "Lua"), Path.Combine(root, "tests", "Lua") })
		{
			foreach (string file in Directory.GetFiles(from, "*.lua", SearchOption.AllDirectories))
			{
				// Relative paths are kept so modules resolve by names such as test/probe.
				// File.Copy without overwrite throws if both sources hold the same file.
				string to = Path.Combine(lua, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
		}
		Application.dataPath = dir;
		GameConfig.LocalMode = true;
		// Clears the private cached _luapath so the path is worked out again from the new data
		// path instead of kept from an earlier test.
		typeof(GameConfig).GetField("_luapath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		GameMain.loadedOK = false;
		if (LuaScriptMgr.Instance != null)
		{
			LuaScriptMgr.Instance.Destroy();
		}
		LuaScriptMgr.create();
		LuaScriptMgr.Instance.Start();
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		GameMain.Instance = null;
		GameMain.loadedOK = false;
		Directory.Delete(dir, true);
	}

	static object[] Run(string module, params object[] args)
	{
		// The required module must return a function; its results arrive as an object array, with
		// Lua numbers as double.
		LuaFunction run = (LuaFunction)LuaScriptMgr.lua.DoString("return require('" + module + "')")[0];
		return run.Call(args);
	}

	static string Eval(string chunk)
	{
		return (string)LuaScriptMgr.lua.DoString("return " + chunk)[0];
	}

	[Fact]
	public void ScriptComponentsGetTheirHooksOnce()
	{
		GameObject param = new GameObject("param");
		LuaComponent.PreLuaScript = "";
		GameObject template = new GameObject("template");
		LuaComponent t = template.AddComponent<LuaComponent>();
		t.luaScript = "test/probe";
		t.luaTag = "tagA";
		t.isAlert = true;
		t.luaGoParams = new UnityEngine.Object[] { param };
		t.monoBehaviours = new MonoBehaviour[] { t };
		t.awakeDone = false;
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(template);
		// The copy keeps the script name it was cloned with; clearing the template's name leaves
		// only the copy to write the expected log.
		t.luaScript = "";
		LuaComponent lc = go.GetComponent<LuaComponent>();
		PlayerLoop.Step(0.02f);
		// OnPress is private, so it is invoked by reflection with a pressed value of true.
		typeof(LuaComponent).GetMethod("OnPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lc, new object[] { true });
		go.SetActive(false);
		UnityEngine.Object.DestroyImmediate(go);
		// Called by hand after DestroyImmediate, yet the log holds a single OnDestroy, so the hook
		// runs once.
		lc.OnDestroy();
		Assert.Equal("Awake tagA true 1 1;OnEnable;Start;OnPress true;OnDisable;OnDestroy", Eval("table.concat(ProbeLog, ';')"));
		object[] passed = LuaScriptMgr.lua.DoString("return ProbeParams[1], ProbeBehaviours[1]");
		Assert.Same(param, passed[0]);
		Assert.Same(lc, passed[1]);
		Assert.Equal("test.probe", lc.luaFullTypeName);

		// A UIBase keeps its opening tweens, disables the others and replays the opening ones a frame later.
		GameObject panel = new GameObject("panel");
		GameObject child = new GameObject("tweens");
		child.transform.parent = panel.transform;
		TweenTransform open = child.AddComponent<TweenTransform>();
		open.uiEffect = UITweener.UIEffect.OpenUI;
		open.delay = 0.2f;
		TweenTransform other = child.AddComponent<TweenTransform>();
		other.uiEffect = (UITweener.UIEffect)2;
		LuaComponent.PreLuaScript = "test/probe";
		UIBase ui = panel.AddComponent<UIBase>();
		// One step lets the panel start. After it, only the OpenUI tween is listed, the other is
		// disabled, and the opening delay goes from 0.2 to 0.3, compared to three places.
		PlayerLoop.Step(0.02f);
		Assert.Equal(new UITweener[] { open }, ui.openTweens);
		Assert.False(other.enabled);
		Assert.Equal(0.3f, open.delay, 3);

		GameObject added = new GameObject("added");
		// AddLuaComponent returns an id that indexes LuaObjects and equals what GetLuaComponent
		// finds by the dotted type name.
		LuaFunction cs = (LuaFunction)LuaScriptMgr.lua.DoString(@"return function(go, panel)
			local id = cs.AddLuaComponent(go, 'test/probe')
			return id, cs.GetLuaComponent(go, 'test.probe'), LuaObjects[id].gameObject == go, cs.GetOpenUITweens(panel)
		end")[0];
		object[] r = cs.Call(added, panel);
		Assert.Equal(added.GetComponent<LuaComponent>().luaComponentObject, (double)r[0]);
		Assert.Equal(r[0], r[1]);
		Assert.Equal(true, r[2]);
		Assert.Same(open, r[3]);

		// No script component in the children gives nothing; a component with no script name stays silent.
		LuaFunction found = (LuaFunction)LuaScriptMgr.lua.DoString("return function(go) return select('#', cs.GetLuaComponentInChildren(go, 'test')) end")[0];
		Assert.Equal(0.0, found.Call(param)[0]);
		LuaComponent.PreLuaScript = null;
		LuaComponent bare = new GameObject("bare").AddComponent<LuaComponent>();
		bare.Start();
		bare.OnDisable();
		Assert.Equal("", bare.luaScript);
	}

	[Fact]
	public void BindingsAreReachableFromScripts()
	{
		DebugUI a = new GameObject("a").AddComponent<DebugUI>();
		DebugUI b = new GameObject("b").AddComponent<DebugUI>();
		// bind_app returns its checks as a list of values, read back by position.
		object[] app = Run("bind_app", a, b);
		Assert.Equal("3.1", GameConfig.Version);
		Assert.Equal("3.1", app[0]);
		Assert.Equal("%C3%A9", app[1]);
		// A RandomLop seeded 7 and drawing nextInt(100) in C# must match the script's draw.
		Assert.Equal((double)new RandomLop(7).nextInt(100), app[2]);
		// A wrong argument type and an attempt to construct GameConfig come back as error strings,
		// not exceptions.
		Assert.EndsWith("bad argument #1 (number expected, got string)", (string)app[3]);
		Assert.EndsWith("GameConfig class does not have a constructor function", (string)app[4]);
		Assert.Equal(new object[] { typeof(GameMain), typeof(DebugUI), typeof(RandomLop), false }, app[5..9]);
		Assert.True(GameMain.loadedOK);
		Assert.Equal(42, DebugUI.networkDelay);
		UnityEngine.Object.DestroyImmediate(a.gameObject);
		UnityEngine.Object.DestroyImmediate(b.gameObject);
		// After the two DebugUI objects are destroyed, the function the script returned gives
		// true, then false.
		Assert.Equal(new object[] { true, false }, ((LuaFunction)app[9]).Call());

		object[] assets = Run("bind_assets");
		Assert.Equal(new object[] { 5.0, 7.0, true, false, 4096.0 }, assets[0..5]);
		Assert.Equal("invalid arguments to method: AssetBundleManager.New", assets[5]);
		Assert.IsType<AssetBundleUpdator>(assets[6]);
		Assert.Equal(new object[] { (double)AssetBundleUpdator.getUpdateCount(), typeof(AssetBundleManager), typeof(AssetFileManager), typeof(LZMA) }, assets[7..]);

		LuaComponent.PreLuaScript = "";
		LuaComponent comp = new GameObject("comp").AddComponent<LuaComponent>();
		LuaComponent otherComp = new GameObject("other").AddComponent<LuaComponent>();
		TweenTransform tween = comp.gameObject.AddComponent<TweenTransform>();
		UnityEngine.Object[] parameters = new UnityEngine.Object[] { comp.gameObject };
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		GameObject widget = new GameObject("widget");
		widget.transform.parent = root.transform;
		widget.transform.localPosition = new Vector3(10, 20, 0);
		// The widget sits at 10,20 under a UIRoot; those two numbers come back as the last values
		// before the returned function.
		object[] ui = Run("bind_ui", comp, otherComp, tween, parameters, comp.gameObject, widget);
		// Writes made from Lua land on the C# objects: the tag, the same parameters array instance
		// and the tween flag.
		Assert.Equal("from Lua", comp.luaTag);
		Assert.Same(parameters, comp.luaGoParams);
		Assert.True(tween.parentWhenFinished);
		Assert.Equal(new object[] { "from Lua", true, false, true }, ui[0..4]);
		Assert.EndsWith("TweenTransform class does not have a constructor function", (string)ui[4]);
		Assert.EndsWith("invalid arguments to method: LuaHelper.Load", (string)ui[5]);
		Assert.Equal(new object[] { (double)LuaHelper.genLong(1, 2), false, typeof(TweenSliderValue), typeof(LuaComponent), false, 10.0, 20.0 }, ui[6..13]);
		UnityEngine.Object.DestroyImmediate(comp.gameObject);
		UnityEngine.Object.DestroyImmediate(otherComp.gameObject);
		Assert.Equal(new object[] { true, false }, ((LuaFunction)ui[13]).Call());
	}

	[Fact]
	public void CsFunctionsWorkFromScripts()
	{
		GameObject go = new GameObject("go");
		byte[] bytes = { 1, 2, 3, 4 };
		// The file is written under cachePath and passed to the script as a name starting with a
		// slash.
		File.WriteAllBytes(GameConfig.cachePath + "/luatest.bin", bytes);
		PackageFile pack = new PackageFile();
		pack.AddFile("b.txt", new byte[] { 9, 8 });
		string path = Path.Combine(dir, "saved.txt");
		object[] r = Run("cs_calls", go, new[] { "s1", "s2" }, UITweener.UIEffect.OpenUI, pack, "/luatest.bin", path, go.transform);
		File.Delete(GameConfig.cachePath + "/luatest.bin");
		byte[] read = new byte[4];
		// r[0] points at unmanaged bytes that must equal the file, r[1] is their count and r[2] is
		// a GCHandle. r[3] to r[5] hold the same for the package's b.txt.
		Marshal.Copy((IntPtr)r[0], read, 0, 4);
		Assert.Equal(bytes, read);
		Assert.Equal(4.0, r[1]);
		Assert.IsType<GCHandle>(r[2]);
		Assert.Equal(9, Marshal.ReadByte((IntPtr)r[3], 0));
		Assert.Equal(2.0, r[4]);
		Assert.IsType<GCHandle>(r[5]);
		Assert.Equal(new object[] { null, null, true, false, "s1,s2", "a,b" }, r[6..12]);
		Assert.Equal(new object[] { "x", go }, r[12]);
		Assert.Equal(new[] { go.transform, null }, r[13]);
		Assert.Equal(7.0, r[14]);
		Assert.Equal("v", ((Hashtable)r[15])["k"]);
		// The script saved UTF-8 text to the given path.
		Assert.Equal("数据", File.ReadAllText(path));
		Assert.Equal(new object[] { "数据", "v1", GameConfig.dataPath, GameConfig.cachePath, (double)(int)Application.platform, 1.0, -3000.0, 36.0, "string" }, r[16..]);
		LuaFunction hold = (LuaFunction)LuaScriptMgr.lua.DoString("return function(go) return function() return cs.IsNull(go) end end")[0];
		LuaFunction isNull = (LuaFunction)hold.Call(go)[0];
		// Destroy takes effect on the next step, after which cs.IsNull reports the held reference
		// as null.
		UnityEngine.Object.Destroy(go);
		PlayerLoop.Step(0.02f);
		Assert.Equal(true, isNull.Call()[0]);

		// Called from a coroutine, the functions read and push on the coroutine's own stack.
		Camera cam = new GameObject("cam").AddComponent<Camera>();
		// The box lies 10 units along the view and the touch is at 640,360; the raycast within 100
		// units is expected to hit the box.
		new GameObject("box").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 10);
		Input.SetTouches(new Touch { position = new Vector2(640, 360) });
		LuaFunction inCo = (LuaFunction)LuaScriptMgr.lua.DoString(@"return function(strings, cam)
			return coroutine.wrap(function() return table.concat({ cs.ArrayToTable(strings) }, ','), cs.Raycast('Default', cam, 100) end)()
		end")[0];
		Assert.Equal(new object[] { "s1,s2", true }, inCo.Call(new[] { "s1", "s2" }, cam)[0..2]);
	}

	/// <summary>
	/// Answers the first request to a local server that trigger (given the server's address) makes,
	/// running frames until done() says the game has handled the reply; returns the path and query.
	/// </summary>
	static string Serve(string reply, Action<string> trigger, Func<bool> done)
	{
		HttpListener listener = new HttpListener();
		// The port is 20000 plus the process id modulo 20000, so it falls between 20000 and 39999;
		// process 12345 uses 32345.
		string prefix = "http://127.0.0.1:" + (20000 + Environment.ProcessId % 20000) + "/";
		listener.Prefixes.Add(prefix);
		listener.Start();
		// Only the first request is handled. The continuation writes the reply as UTF-8, closes
		// the response and returns the raw path and query.
		Task<string> served = listener.GetContextAsync().ContinueWith(t =>
		{
			byte[] body = System.Text.Encoding.UTF8.GetBytes(reply);
			t.Result.Response.OutputStream.Write(body, 0, body.Length);
			t.Result.Response.Close();
			return t.Result.Request.RawUrl;
		});
		try
		{
			trigger(prefix);
			// Stops when the request was served and done() holds, or after 300 frames of 0.05 s
			// with a 10 ms sleep each.
			for (int i = 0; i < 300 && !(served.IsCompleted && done()); i++)
			{
				PlayerLoop.Step(0.05f);
				Thread.Sleep(10);
			}
			Assert.True(served.IsCompleted, "no request reached the server");
			return served.Result;
		}
		finally
		{
			// Kept in finally so the port is released even when the trigger or an assert throws.
			listener.Close();
		}
	}

	[Fact]
	public void EventsReachTheReceiverWithCodeAndPayload()
	{
		int click = (int)FarmLuaEventType.LET_ButtonOnClick, tweenEnd = (int)FarmLuaEventType.LET_DialogTweenCompleted;
		int http = (int)FarmLuaEventType.HttpRequest;
		// Replaces Events and installs one recorder per listed code; each appends the code and
		// every argument as a string, space separated.
		LuaScriptMgr.lua.DoString(@"Events = {}
			for _, code in ipairs({ -101, -102, -120, " + click + ", " + tweenEnd + ", -99, -121, -10000, " + http + @" }) do
				EventHandlers[code] = function(...)
					local parts = { code }
					for i = 1, select('#', ...) do parts[#parts + 1] = tostring((select(i, ...))) end
					table.insert(Events, table.concat(parts, ' '))
				end
			end");
		GameMain.Instance = new GameObject("main").AddComponent<GameMain>();
		// The calls below raise the events in the expected order: invoke result -101, focus change
		// -102, map load -120, click, tween end, cheat button -99, animation -121, despawn -10000
		// and the HTTP reply.
		GameMain.Instance.OnInvokeResult("paid");
		GameMain.Instance.FocusChange("false");
		Directory.CreateDirectory(Path.Combine(dir, "Scenes"));
		// A scene file under the data path lets LoadMap find Field. The frames run below let the
		// load finish, after which loadingScene is false.
		File.WriteAllText(Path.Combine(dir, "Scenes", "Field.unity"), "Field:\n");
		LuaHelper.LoadMap("Field");
		GameObject button = new GameObject("button");
		LuaHelper.SetOnClick(button, 12);
		// The expected string builds the button part from its C# ToString, which the script's
		// tostring must match.
		UIEventListener.Get(button).onClick(button);
		TweenTransform tween = button.AddComponent<TweenTransform>();
		LuaHelper.SetTweenOnfinish(tween, 13, 2);
		PlayerLoop.RunFrames(30, 0.05f);
		Assert.False(AssetBundleManager.loadingScene);
		GameObject console = new GameObject("cheat");
		console.AddComponent<UIInput>().label = new GameObject("label").AddComponent<UILabel>();
		CheatUI cheat = console.AddComponent<CheatUI>();
		cheat.buttonOkGo = new GameObject("ok");
		cheat.BtBagUpgrade = UIEventListener.Get(new GameObject("bag"));
		PlayerLoop.Step(0.05f);
		cheat.BtBagUpgrade.onClick(cheat.BtBagUpgrade.gameObject);
		Animator animator = new GameObject("actor").AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip("wave", 0.1f));
		LuaHelper.PlayAnimation2(animator, "wave", 1, 0, 20);
		LuaHelper.PlayAnimation(animator, "wave", 1, 0);
		PlayerLoop.RunFrames(10, 0.05f);
		// Only this call's 21 appears in the expected events; the call with 20 was followed by a
		// plain PlayAnimation before any frame ran.
		LuaHelper.PlayAnimation2(animator, "wave", 1, 0, 21);
		PlayerLoop.RunFrames(10, 0.05f);
		LuaComponent.PreLuaScript = "test/probe";
		LuaComponent lc = button.AddComponent<LuaComponent>();
		UIFactory.deSpawnUI(button);
		// The reply body is "7", and frames run until the last recorded event is the HTTP code.
		Serve("7", url => LuaHelper.httpRequest(url + "server", true, 0), () => Eval("Events[#Events]") == http.ToString());
		Assert.Equal("-101 paid;-102 false;-120;" + click + " 12 " + button + ";" + tweenEnd + " 13 2;-99 bagUpgrade;-121 21;-10000 " + lc.luaComponentObject + ";" + http,
			Eval("table.concat(Events, ';')"));
	}

	[Fact]
	public void ErrorsAfterLoadReachScriptAndServer()
	{
		GameMain.Instance = new GameObject("main").AddComponent<GameMain>();
		// With loadedOK true, the logged error reaches the script's ServerLogs. It also reaches a
		// request to the catrack URL set inside the trigger, carrying action -1000 and the message
		// as channel.
		GameMain.loadedOK = true;
		string url = Serve("", prefix =>
		{
			HCGlobal.setGlobalValue("catrack", prefix + "catrack?game=1");
			Debuger.LogError("boom");
		}, () => true);
		Assert.Equal("Error:boom", Eval("ServerLogs[1]"));
		Assert.Contains("action=-1000", url);
		Assert.Contains("channel=boom", url);
	}

	[Fact]
	public void ErrorOfAScriptCalledFromABindingComesBackAsLuaError()
	{
		GameMain gm = new GameObject("main").AddComponent<GameMain>();
		// The -101 handler raises a Lua error. Reached through the OnInvokeResult binding inside
		// pcall, it returns false and its message to the caller.
		LuaFunction f = (LuaFunction)LuaScriptMgr.lua.DoString(@"EventHandlers[-101] = function(result) error('bad ' .. result) end
			return function(gm) return pcall(gm.OnInvokeResult, gm, 'x') end")[0];
		object[] r = f.Call(gm);
		Assert.Equal(false, r[0]);
		Assert.EndsWith("bad x", (string)r[1]);
		// A plain chunk still runs afterwards, so the state stays usable after the error crossed
		// the binding.
		Assert.Equal(3.0, LuaScriptMgr.lua.DoString("return 1 + 2")[0]);
	}
}
