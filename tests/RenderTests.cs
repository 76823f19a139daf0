/*
 * Drives pools, sound, camera controls, the debug overlay, material and mesh components and
 * animation playback through the player loop, one fixed-length frame at a time. Each test gets a
 * fresh temp data folder holding the shipped layers.txt and an empty Resources/Sound, with
 * GameMain's statics and the debug flags cleared. When a test needs assets, LocalAssets makes a
 * GameMain and loads a file list from that folder. Touch and mouse input are set on Input before
 * each step, and the helpers below feed taps, multi-finger frames and a fixed rightward drag.
 */
using System;
using System.IO;
using System.Reflection;
using pelvidor;
using UnityEngine;
using Xunit;

// Jobs 21, 22, 27, 28, 29 and 30: pools, sound, camera control, debug overlay, visual components and
// animation playback, stepped frame by frame through the player loop.
public class RenderTests : IDisposable
{
	readonly string dir;

	public RenderTests()
	{
		PlayerLoop.Reset();
		dir = Path.Combine(Path.GetTempPath(), "RenderTests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Resources", "Sound"));
		File.Copy(Path.Combine(StartScene.FindDataPath(), "layers.txt"), Path.Combine(dir, "layers.txt"));
		Application.dataPath = dir;
		Application.persistentDataPath = dir;
		// These statics outlive a test; clearing them makes each test build its own pools and
		// main.
		GameMain.audioPool = null;
		GameMain.effectPool = null;
		GameMain.Instance = null;
		GameConfig.DebugMode = false;
		DebugUI.cheat = false;
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		Directory.Delete(dir, true);
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
	{
		// Compares by distance, so the tolerance bounds the whole error vector, not each axis.
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " got " + actual);
	}

	static Mesh Cube()
	{
		Mesh mesh = new Mesh();
		Vector3[] v = new Vector3[8];
		// Bits 0, 1 and 2 of i pick x, y and z as −0.5 or 0.5, so vertex 0 is (−0.5, −0.5, −0.5);
		// the mesh has vertices only.
		for (int i = 0; i < 8; i++)
			v[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
		mesh.vertices = v;
		return mesh;
	}

	static Material Mat(string shader, Color color)
	{
		Material m = new Material(Shader.Find(shader));
		m.color = color;
		return m;
	}

	// A cube model: MeshFilter and MeshRenderer with the given shared materials.
	static GameObject Model(string name, Transform parent, Vector3 localPos, params Material[] mats)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPos;
		go.AddComponent<MeshFilter>().sharedMesh = Cube();
		// Shared materials are set, so the tests can check that a component's .material copy
		// leaves them untouched.
		go.AddComponent<MeshRenderer>().sharedMaterials = mats;
		return go;
	}

	// A GameMain that only wakes (its Awake adds the SoundManager), and local mode over
	// <dataPath>/Resources with this file list (pairs of lines: file name, path).
	GameObject LocalAssets(string filelist)
	{
		GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
		main.enabled = false;
		GameMain.Instance = main;
		File.WriteAllText(Path.Combine(dir, "Resources", "filelist.txt"), filelist);
		GameConfig.LocalMode = true;
		// Init runs as a coroutine on the main object; it gets up to 50 frames of 0.02 s before
		// ready is asserted.
		main.StartCoroutine(AssetBundleManager.Init());
		for (int i = 0; i < 50 && !AssetBundleManager.ready; i++)
			PlayerLoop.Step(0.02f);
		Assert.True(AssetBundleManager.ready);
		return main.gameObject;
	}

	void WriteWav(string path, int bytes)
	{
		// 8 kHz mono 8-bit: 8000 bytes a second.
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		// The RIFF size counts everything after its own field: 4 for WAVE, 24 for the fmt chunk
		// and 8 for the data header, so 36 plus the data.
		w.Write("RIFF".ToCharArray()); w.Write(36 + bytes); w.Write("WAVEfmt ".ToCharArray());
		// A 16-byte PCM format chunk: format 1, one channel, 8000 samples and 8000 bytes a second,
		// one-byte blocks, 8 bits a sample.
		w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
		// Silence; 16000 bytes play for 2 s and 4000 for 0.5 s.
		w.Write("data".ToCharArray()); w.Write(bytes); w.Write(new byte[bytes]);
		File.WriteAllBytes(Path.Combine(dir, "Resources", path), ms.ToArray());
	}

	static void Tap(Vector2 pos)
	{
		// A touch begins in one 0.1 s frame and is gone in the next, so a tap takes 0.2 s.
		Input.SetTouches(new Touch { fingerId = 0, position = pos, phase = TouchPhase.Began });
		PlayerLoop.Step(0.1f);
		Input.SetTouches();
		PlayerLoop.Step(0.1f);
	}

	static void Touches(params Touch[] touches)
	{
		// Called with no touches, it makes a frame with every finger lifted.
		Input.SetTouches(touches);
		PlayerLoop.Step(0.1f);
	}

	// One finger from the screen centre 200 pixels to the right over five frames, then lifted.
	static void DragRight(int id)
	{
		// The point 640, 360 is the centre of the 1280×720 screen that FpsCounter reports.
		Touches(Finger(id, 640, 360, TouchPhase.Began));
		for (int i = 1; i <= 5; i++)
			Touches(Finger(id, 640 + 40 * i, 360, TouchPhase.Moved));
		Touches(Finger(id, 840, 360, TouchPhase.Ended));
		Touches();
	}

	static Touch Finger(int id, float x, float y, TouchPhase phase)
	{
		return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
	}

	[Fact]
	public void EffectPoolSpawnsReusesExpiresAndRemoves()
	{
		File.WriteAllText(Path.Combine(dir, "Resources", "spark.prefab"), "spark: ParticleSystem\n");
		GameObject main = LocalAssets("spark.prefab\nspark.prefab\n");
		GameMain.effectPool = PoolSpawn.createPool<GameObject>("effectPool", main.transform);
		PoolSpawn pool = LuaHelper.getPoolSpawn("effectPool");

		// Lifetime 0.45 s: after four 0.1 s frames the effect is still active, and after six it
		// has been put back in the pool.
		GameObject a = LuaHelper.Effect_PlayAtPoint(new Vector3(1, 2, 3), "fx/spark", Quaternion.identity, 0, 0.45f);
		Near(new Vector3(1, 2, 3), a.transform.position);
		Assert.Same(pool, a.GetComponent<SpawnAlive>().poolSpawn);
		PlayerLoop.RunFrames(4, 0.1f);
		Assert.True(a.activeSelf);
		PlayerLoop.RunFrames(2, 0.1f);
		Assert.False(a.activeSelf);

		GameObject parent = new GameObject("parent");
		parent.transform.position = new Vector3(10, 0, 0);
		// A lifetime of -1 keeps it alive through the next ten frames; it is the same object a,
		// back from the pool and placed at the parent's position plus the offset.
		GameObject b = LuaHelper.Effect_PlayInParent(parent.transform, "spark", new Vector3(0, 1, 0), Quaternion.identity, 0, -1);
		Assert.Same(a, b);
		Near(new Vector3(10, 1, 0), b.transform.position);
		PlayerLoop.RunFrames(10, 0.1f);
		Assert.True(b.activeSelf);

		// b is still active, so spawn makes a second object.
		GameObject c = LuaHelper.spawn(pool, "spark", -1);
		Assert.NotSame(b, c);
		// deSpawnAll hides every copy and moves it back under the pool's transform.
		LuaHelper.deSpawnAll(pool);
		Assert.False(b.activeSelf);
		Assert.False(c.activeSelf);
		Assert.Same(pool.transform, b.transform.parent);

		// spawnRemove drops b from the pool and destroys it on the next frame; c, inactive, is
		// then reused, and preSpawn makes another because c is active again.
		Assert.True(LuaHelper.spawnRemove(pool, b));
		PlayerLoop.Step(0.1f);
		Assert.True(b == null);
		Assert.Same(c, LuaHelper.spawn(pool, "spark", -1));
		Assert.NotSame(c, LuaHelper.preSpawn(pool, "spark", -1));
	}

	[Fact]
	public void EffectDestroyedWithItsParentLeavesThePool()
	{
		File.WriteAllText(Path.Combine(dir, "Resources", "spark.prefab"), "spark: ParticleSystem\n");
		GameMain.effectPool = PoolSpawn.createPool<GameObject>("effectPool", LocalAssets("spark.prefab\nspark.prefab\n").transform);
		GameObject parent = new GameObject("parent");
		GameObject a = LuaHelper.Effect_PlayInParent(parent.transform, "spark", Vector3.zero, Quaternion.identity, 0, -1);
		UnityEngine.Object.Destroy(parent);
		PlayerLoop.Step(0.1f);
		// Destroying the parent destroys the effect inside it; the pool then spawns a fresh active
		// copy and no longer holds a, so remove returns false.
		Assert.True(a == null);
		GameObject b = LuaHelper.spawn(GameMain.effectPool, "spark", -1);
		Assert.True(b != null && b.activeSelf);
		Assert.False(GameMain.effectPool.remove(a));
	}

	[Fact]
	public void SoundCallsPlayMusicAndEffects()
	{
		WriteWav("Sound/bg.wav", 16000);
		WriteWav("Sound/hit.wav", 4000);
		GameObject main = LocalAssets("bg.wav\nSound/bg.wav\nhit.wav\nSound/hit.wav\n");
		GameMain.audioPool = PoolSpawn.createPool<AudioSource>("audioPool", main.transform);
		// GameMain's own AudioSource plays the background music.
		AudioSource bg = main.GetComponent<AudioSource>();

		LuaHelper.Sound_SetBgVolume(0.5f);
		LuaHelper.Sound_PlayBG2("bg", 1.5f);
		Assert.True(bg.isPlaying);
		Assert.Equal("bg", bg.clip.name);
		Assert.Equal(0.5f, bg.volume);
		PlayerLoop.RunFrames(10, 0.1f);
		Assert.True(bg.isPlaying);
		// Still playing after one second of frames, with its time near 0.5 s; the clip is 2 s
		// long.
		Assert.InRange(bg.time, 0.45f, 0.55f);
		LuaHelper.Sound_SetBgVolume(0.2f);
		Assert.Equal(0.2f, bg.volume);
		Assert.Equal(0.2f, LuaHelper.Sound_GetBgVolume());

		LuaHelper.Sound_SetEffectVolume(0.5f);
		AudioSource hit = LuaHelper.Sound_PlayEffectAtPoint2("hit", new Vector3(1, 0, 0), 0.8f, 1, false);
		AudioSource loop = LuaHelper.Sound_PlayEffectAtPoint3("Sound/hit", Vector3.zero, 1.2f, true);
		Assert.NotSame(hit, loop);
		// Effect volume 0.5 times the call's 0.8 gives 0.4.
		Assert.Equal(0.4f, hit.volume, 4);
		Near(new Vector3(1, 0, 0), hit.transform.position);
		PlayerLoop.RunFrames(7, 0.1f);
		// The 0.5 s non-looping hit is put away by 0.7 s, while the looping one plays on until it
		// too is put away by 1.3 s; the next hit call then gets the same source back.
		Assert.False(hit.gameObject.activeSelf);
		Assert.True(loop.isPlaying && loop.gameObject.activeSelf);
		PlayerLoop.RunFrames(6, 0.1f);
		Assert.False(loop.gameObject.activeSelf);
		Assert.Same(hit, LuaHelper.Sound_PlayEffectAtPoint("hit", Vector3.zero));

		LuaHelper.Sound_StopBG();
		Assert.False(bg.isPlaying);
		// An unknown clip name gives null instead of a source.
		Assert.Null(LuaHelper.Sound_PlayEffectAtPoint("missing", Vector3.zero));
	}

	// The main camera comes first, so it is Camera.main; the UI camera is UICamera.mainCamera.
	static GameObject ZoomCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraZoomDrag>();
		new GameObject("UI Camera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
		// 300 frames of 0.1 s let the camera settle before the test starts.
		PlayerLoop.RunFrames(300, 0.1f);
		return cam;
	}

	static Vector3 Target(GameObject cam)
	{
		// The point 50 units ahead along the camera's forward, which the settled camera puts at
		// (75, 0, 65).
		return cam.transform.position + cam.transform.rotation * Vector3.forward * 50;
	}

	static Vector3 TargetPos(GameObject cam)
	{
		return (Vector3)typeof(CameraZoomDrag).GetField("targetPos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cam.GetComponent<CameraZoomDrag>());
	}

	// A short drag to the right: after the finger lifts, the target rolls on in the drag's direction, then stops.
	[Fact]
	public void CameraZoomDragPansWithOneFingerAndZoomsWithTwo()
	{
		GameObject cam = ZoomCamera();
		Near(new Vector3(75, 0, 65), Target(cam), 0.01f);

		Touches(Finger(3, 640, 360, TouchPhase.Began));
		for (int i = 1; i <= 3; i++)
			Touches(Finger(3, 640 + 2 * i, 360, TouchPhase.Moved));
		// Taken while the finger is still down, to compare with the direction of the roll after it
		// lifts.
		Vector3 dragged = TargetPos(cam) - new Vector3(75, 0, 65);
		Touches(Finger(3, 646, 360, TouchPhase.Ended));
		Vector3 lifted = TargetPos(cam);
		PlayerLoop.RunFrames(2, 0.1f);
		Vector3 rolled = TargetPos(cam) - lifted;
		Assert.True(rolled.magnitude > 0.1f && Vector3.Dot(rolled.normalized, dragged.normalized) > 0.9f);
		PlayerLoop.RunFrames(300, 0.1f);
		Vector3 stopped = TargetPos(cam);
		PlayerLoop.RunFrames(5, 0.1f);
		Near(stopped, TargetPos(cam));
		Vector3 moved = Target(cam) - new Vector3(75, 0, 65);
		Assert.True(moved.magnitude > 1);
		// A finger moving right moves the target toward the camera's left, and the target stays on
		// the y = 0 plane.
		Assert.True(Vector3.Dot(moved, cam.transform.rotation * Vector3.right) < 0);
		Assert.Equal(0, Target(cam).y, 2);

		// A finger held 40 pixels right of where the drag took hold: the target follows once and settles.
		Vector3 before = TargetPos(cam);
		Touches(Finger(3, 640, 360, TouchPhase.Began));
		Touches(Finger(3, 640, 360, TouchPhase.Moved));
		Touches(Finger(3, 680, 360, TouchPhase.Moved));
		PlayerLoop.RunFrames(30, 0.1f);
		Vector3 held = TargetPos(cam);
		PlayerLoop.RunFrames(10, 0.1f);
		Near(held, TargetPos(cam), 0.01f);
		// The target moves a bounded distance to the left and then holds; keeping the finger still
		// does not keep pushing it.
		Assert.True((held - before).magnitude > 0.5f && (held - before).magnitude < 20);
		Assert.True(Vector3.Dot(held - before, cam.transform.rotation * Vector3.right) < 0);
		Touches(Finger(3, 680, 360, TouchPhase.Ended));
		Touches();
		PlayerLoop.RunFrames(50, 0.1f);

		// The fingers start 200 pixels apart and spread to 400, then close to 40; the readout in
		// GUI.controls shows 10 at 400 apart and 100 at 40.
		Touches(Finger(0, 540, 360, TouchPhase.Began), Finger(1, 740, 360, TouchPhase.Began));
		Touches(Finger(0, 440, 360, TouchPhase.Moved), Finger(1, 840, 360, TouchPhase.Moved));
		Assert.Contains("距离：10", GUI.controls);
		Touches(Finger(0, 620, 360, TouchPhase.Moved), Finger(1, 660, 360, TouchPhase.Moved));
		Assert.Contains("距离：100", GUI.controls);

		Touches(Finger(0, 620, 360, TouchPhase.Ended), Finger(1, 660, 360, TouchPhase.Ended));
		// Both fingers lift in one frame and a frame without touches follows, before the next
		// drag.
		Touches();

		// A canceled finger goes like a lifted one: the same id begins again and its drag glides on after it lifts.
		Touches(Finger(3, 640, 360, TouchPhase.Began));
		Touches(Finger(3, 640, 360, TouchPhase.Canceled));
		Touches();
		before = TargetPos(cam);
		DragRight(3);
		lifted = TargetPos(cam);
		PlayerLoop.RunFrames(1, 0.1f);
		Assert.True(Vector3.Dot(lifted - before, cam.transform.rotation * Vector3.right) < 0);
		Assert.True((TargetPos(cam) - lifted).magnitude > 0.01f);
	}

	[Fact]
	public void CameraZoomDragIgnoresAFingerThatBeginsOverUI()
	{
		GameObject cam = ZoomCamera();
		GameObject button = new GameObject("button");
		button.layer = LayerMask.NameToLayer("UI");
		button.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		// The button sits on the UI layer; DragRight begins over it, so the whole drag is ignored
		// and the target stays where it settled.
		button.transform.position = new Vector3(0, 0, 5);
		DragRight(0);
		PlayerLoop.RunFrames(50, 0.1f);
		Near(new Vector3(75, 0, 65), Target(cam), 0.01f);
	}

	[Fact]
	public void CameraTestFollowsAMouseDragOverDragLayer()
	{
		GameObject ground = new GameObject("ground");
		ground.layer = LayerMask.NameToLayer("DragLayer");
		ground.AddComponent<BoxCollider>().size = new Vector3(300, 1, 300);
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(75, 40, 20);
		cam.transform.rotation = Quaternion.Euler(60, 0, 0);
		GameObject rig = new GameObject("rig");
		rig.transform.position = new Vector3(5, 6, 7);
		rig.AddComponent<CameraTest>();

		Input.mousePosition = new Vector3(640, 360, 0);
		Input.SetMouseButton(0, true);
		PlayerLoop.RunFrames(2, 0.1f);
		Input.mousePosition = new Vector3(740, 360, 0);
		PlayerLoop.RunFrames(4, 0.1f);
		Vector3 dragged = rig.transform.position;
		// Moving the mouse 100 pixels right moves the rig more than 1 unit toward −x, and only
		// along x.
		Assert.True(dragged.x < 5 - 1);
		Assert.Equal(6, dragged.y, 3);
		Assert.Equal(7, dragged.z, 3);
		Input.SetMouseButton(0, false);
		PlayerLoop.RunFrames(4, 0.1f);
		// Releasing the button leaves the rig where the drag left it.
		Near(dragged, rig.transform.position);

		// A second drag goes on from where the first left the rig.
		Input.SetMouseButton(0, true);
		PlayerLoop.RunFrames(4, 0.1f);
		// Pressing again without moving causes no jump; only the later mouse move pans further.
		Near(dragged, rig.transform.position);
		Input.mousePosition = new Vector3(840, 360, 0);
		PlayerLoop.RunFrames(4, 0.1f);
		Assert.True(rig.transform.position.x < dragged.x - 1);
	}

	[Fact]
	public void DebugUICornerTapsToggleDebugModeAndAWrongTapResets()
	{
		new GameObject("debug").AddComponent<DebugUI>();
		// Points 50 pixels in from each corner of the 1280×720 screen.
		Vector2 tl = new Vector2(50, 670), tr = new Vector2(1230, 670), br = new Vector2(1230, 50), bl = new Vector2(50, 50);
		foreach (Vector2 corner in new[] { tl, tr, br, bl })
			for (int i = 0; i < 3; i++)
				Tap(corner);
		Assert.True(GameConfig.DebugMode);
		// Three taps on each corner in the order top-left, top-right, bottom-right, bottom-left
		// turn debug mode on and store it in PlayerPrefs.
		Assert.Equal("true", PlayerPrefs.GetString("lop_DebugMode"));

		// A tap off the corners starts the count over: the top-left taps before it don't add up to three.
		foreach (Vector2 corner in new[] { tl, tl, new Vector2(640, 360), tl, tr, tr, tr, br, br, br, bl, bl, bl })
			Tap(corner);
		// The centre tap resets the count, so the lone top-left tap after it is one short of three
		// and the rest of the sequence changes nothing.
		Assert.True(GameConfig.DebugMode);
		foreach (Vector2 corner in new[] { tl, tr, br, bl })
			for (int i = 0; i < 3; i++)
				Tap(corner);
		// The same twelve taps again turn debug mode off.
		Assert.False(GameConfig.DebugMode);
	}

	[Fact]
	public void FpsCounterShowsFramesOfTheLastSecond()
	{
		GameConfig.DebugMode = true;
		DebugUI.networkDelay = 35;
		new GameObject("fps").AddComponent<FpsCounter>();
		// Debug mode is on, and the click on the FPS control comes after one frame; twenty frames
		// of 0.0625 s follow.
		PlayerLoop.Step(0.0625f);
		GUI.Click("FPS");
		PlayerLoop.RunFrames(20, 0.0625f);
		Assert.Contains("FPS : 18.00  VGA : 1280x720  Network:35ms", GUI.controls);
		// networkDelay is static, so it is set back to 0 for later tests.
		DebugUI.networkDelay = 0;
	}

	[Fact]
	public void UITestButtonsReplayOpenTweensAndPlayOneEffect()
	{
		LuaComponent.PreLuaScript = "";
		GameObject panel = new GameObject("panel");
		TweenTransform open = panel.AddComponent<TweenTransform>();
		open.uiEffect = UITweener.UIEffect.OpenUI;
		open.delay = 0.2f;
		TweenTransform effect = new GameObject("effect").AddComponent<TweenTransform>();
		effect.uiEffect = UITweener.UIEffect.Effect1;
		effect.transform.parent = panel.transform;
		UIBase ui = panel.AddComponent<UIBase>();
		GameObject tester = new GameObject("tester");
		// Inactive while testUIs is set, so the UITest starts up only with its list in place.
		tester.SetActive(false);
		tester.AddComponent<UITest>().testUIs = new UIBase[] { ui };
		tester.SetActive(true);
		Assert.False(effect.enabled);

		// The first button plays the panel's Effect1 tween; after it, 11 controls are drawn.
		GUI.Click("模拟界面1");
		PlayerLoop.Step(0.1f);
		Assert.True(effect.enabled);
		Assert.Equal(11, GUI.controls.Count);
		// The open button turns the Effect1 tween off again and replays the OpenUI tween, whose
		// delay goes from 0.2 to 0.3.
		GUI.Click("模拟打开界面");
		PlayerLoop.Step(0.1f);
		Assert.False(effect.enabled);
		Assert.True(open.enabled);
		Assert.Equal(0.3f, open.delay, 4);
	}

	[Fact]
	public void ColorHelpersTintTheirOwnMaterialCopies()
	{
		Material shared = Mat("Std", Color.white);
		shared.SetFloat("_objpos_y", 0);
		GameObject house = Model("house", null, Vector3.zero, shared);
		house.AddComponent<FastRealtimeShadow>();
		GameObject plane = Model("plane", null, Vector3.zero, shared);
		PlayerLoop.Step(0.1f);
		LuaHelper.ChangeBiuldColor(house, Color.red);
		LuaHelper.ChangePlaneColor(plane, Color.black);
		PlayerLoop.Step(0.1f);
		LuaHelper.ChangeBiuldColor(house, Color.red);
		// Each helper is called twice with a frame between; the tint lands on each renderer's own
		// material copy, and the shared white material is untouched.
		LuaHelper.ChangePlaneColor(plane, Color.black);
		Assert.Equal(Color.red, house.GetComponent<Renderer>().material.color);
		Assert.Equal(Color.black, plane.GetComponent<Renderer>().material.color);
		Assert.Equal(Color.white, shared.color);
		LuaHelper.ChangeBiuldColor(plane, Color.red);
		// Only house has a FastRealtimeShadow; calling the build helper on plane adds no
		// ChangeColor.
		Assert.Null(plane.GetComponent<ChangeColor>());
	}

	[Fact]
	public void MaterialComponentsChangeTheirMaterialsOverFrames()
	{
		Material shared = Mat("Std", new Color(0.2f, 0.4f, 0.6f, 0.2f));
		GameObject island = Model("island", null, Vector3.zero, shared);
		island.AddComponent<BigIsland>();
		AlphaComp alpha = Model("alpha", null, Vector3.zero, shared).AddComponent<AlphaComp>();
		PlayerLoop.RunFrames(15, 0.1f);
		// BigIsland sets _SpeedY on the island's own copy; the shared material does not gain the
		// property.
		Assert.Equal(-0.1f, island.GetComponent<Renderer>().material.GetFloat(Shader.PropertyToID("_SpeedY")), 4);
		Assert.False(shared.HasProperty("_SpeedY"));
		alpha.AlphaUp(1);
		PlayerLoop.RunFrames(6, 0.1f);
		Assert.Equal(1, alpha.GetComponent<Renderer>().material.color.a);
		alpha.AlphaDown(0.5f);
		PlayerLoop.RunFrames(2, 0.1f);
		// AlphaUp reaches 1 within six frames and AlphaDown reaches 0.5 within two, both on the
		// copy; the shared alpha stays 0.2.
		Assert.Equal(0.5f, alpha.GetComponent<Renderer>().material.color.a, 4);
		Assert.Equal(0.2f, shared.color.a);

		Material plain = new Material(Shader.Find("Plain"));
		GameObject block = Model("block", null, Vector3.zero, shared);
		Renderer child = Model("child", block.transform, Vector3.zero, shared).GetComponent<Renderer>();
		Renderer other = Model("other", block.transform, Vector3.zero, plain).GetComponent<Renderer>();
		block.AddComponent<BlockBlink>();
		PlayerLoop.RunFrames(5, 0.1f);
		Material blink = block.GetComponent<Renderer>().sharedMaterial;
		Assert.NotSame(shared, blink);
		Assert.Same(blink, child.sharedMaterial);
		Assert.Same(plain, other.sharedMaterial);
		// block and child share one blink material, while other's Plain material is left alone.
		// Five frames in, red is halfway from 0.2 to 1.3: 0.2 + 0.5 × 1.1 = 0.75.
		Assert.Equal(Color.Lerp(shared.color, Color.white * 1.3f, 0.5f).r, blink.color.r, 3);
		LuaHelper.BlockBlink(block, false);
		PlayerLoop.Step(0.1f);
		Assert.Same(shared, child.sharedMaterial);
		// Stopping puts the shared material back and destroys the blink one on the next frame.
		Assert.True(blink == null);

		Material shadowMat = Mat("Shadow", Color.white);
		shadowMat.SetFloat("_objpos_y", 5);
		GameObject unit = Model("unit", null, new Vector3(0, 2, 0), shadowMat);
		Renderer leg = Model("leg", unit.transform, new Vector3(0, -1, 0), shadowMat).GetComponent<Renderer>();
		FastRealtimeShadow shadow = unit.AddComponent<FastRealtimeShadow>();
		PlayerLoop.Step(0.1f);
		Material legMat = leg.material;
		// The leg's world height is 2 − 1 = 1, and its own copy gets _objpos_y 1; removing the
		// component leaves the shared value 5.
		Assert.Equal(1, legMat.GetFloat(Shader.PropertyToID("_objpos_y")));
		UnityEngine.Object.Destroy(shadow);
		PlayerLoop.Step(0.1f);
		Assert.Equal(5, shadowMat.GetFloat(Shader.PropertyToID("_objpos_y")));

		LuaHelper.ChangeBuyerGray(block, true);
		// ChangeBuyerGray changes the shared materials themselves: true gives the z/JianYing-SA
		// shader with alpha 0.8 and cutoff 0.75, and false puts plain on Unlit/Transparent_Pro-SA
		// with white.
		Assert.Equal("z/JianYing-SA", shared.shader.name);
		Assert.Equal(0.8f, shared.color.a);
		Assert.Equal(0.75f, shared.GetFloat(Shader.PropertyToID("_Cutoff")));
		LuaHelper.ChangeBuyerGray(block, false);
		Assert.Equal("Unlit/Transparent_Pro-SA", plain.shader.name);
		Assert.Equal(Color.white, plain.color);
	}

	[Fact]
	public void MeshComponentsMoveVerticesFollowTheCameraAndSizeColliders()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(5, 10, 7);
		GameObject water = Model("water", null, new Vector3(0, -1, 0), Mat("Water", Color.white));
		water.AddComponent<WaterSpeed>();
		Mesh original = water.GetComponent<MeshFilter>().sharedMesh;
		WaterTest ripple = water.AddComponent<WaterTest>();
		ripple.rand = 0;
		PlayerLoop.RunFrames(3, 0.1f);
		// WaterSpeed follows the camera in x and z and keeps its own y of -1.
		Near(new Vector3(5, -1, 7), water.transform.position);
		Assert.Equal(0.04f, water.GetComponent<Renderer>().material.GetFloat(Shader.PropertyToID("offset2")), 4);
		Vector3 corner = new Vector3(-0.5f, -0.5f, -0.5f);
		float grow = 1 + Mathf.Lerp(0.5f, 0.1f, corner.magnitude / 10) * 0.1f;
		// With rand 0, each of three frames scales the vertex by grow. For the corner, |v| ≈
		// 0.866, Lerp(0.5, 0.1, 0.0866) ≈ 0.465 and grow ≈ 1.0465, while the shared mesh keeps its
		// corner.
		Near(corner * grow * grow * grow, water.GetComponent<MeshFilter>().mesh.vertices[0]);
		Near(corner, original.vertices[0]);

		GameObject root = Model("root", null, Vector3.zero);
		root.transform.localScale = new Vector3(3, 1, 1);
		GameObject skinned = new GameObject("skinned");
		skinned.transform.parent = root.transform;
		skinned.transform.localScale = new Vector3(1f / 3, 2, 2);
		SkinnedMeshRenderer smr = skinned.AddComponent<SkinnedMeshRenderer>();
		smr.sharedMesh = Cube();
		// The union of the root's cube, scaled 3×1×1, and the skinned cube, scaled (3 × ⅓, 2, 2) =
		// 1×2×2 in world space, is 3×2×2.
		Near(new Vector3(3, 2, 2), LuaHelper.GetMeshBoundSize(root));

		LuaHelper.AddComponentBoxCollider(root, 2);
		Near(new Vector3(2, 1, 2), root.GetComponent<BoxCollider>().size);
		LuaHelper.AddComponentMeshCollider(skinned);
		Assert.Same(smr.sharedMesh, skinned.GetComponent<MeshCollider>().sharedMesh);
		LuaHelper.AddComponentSphereCollider(skinned);
		Assert.NotNull(skinned.GetComponent<SphereCollider>());
		LuaHelper.AddComponentSphereCollider(cam);
		// The camera object, which has no mesh, gets no sphere collider.
		Assert.Null(cam.GetComponent<SphereCollider>());
	}

	[Fact]
	public void AnimatedComponentsSetSpeedsAndPlayParticlesInRealTime()
	{
		GameObject tree = new GameObject("tree");
		Animator sway = tree.AddComponent<Animator>();
		sway.runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip("sway", 2));
		tree.AddComponent<ZongLvShuAnim>();
		PlayerLoop.Step(0.1f);
		Assert.Equal(0, sway.speed);
		PlayerLoop.RunFrames(6, 0.1f);
		// The animator stays at speed 0 on the first frame and runs at 0.25 six frames later; 0.4
		// s at speed 0.25 on a 2 s clip adds 0.4 × 0.25 / 2 = 0.05 normalized time.
		Assert.Equal(0.25f, sway.speed);
		float before = sway.GetCurrentAnimatorStateInfo(0).normalizedTime;
		PlayerLoop.RunFrames(4, 0.1f);
		Assert.Equal(0.05f, sway.GetCurrentAnimatorStateInfo(0).normalizedTime - before, 4);

		GameObject fx = new GameObject("fx");
		ParticleSystem ps = new GameObject("ps").AddComponent<ParticleSystem>();
		ps.transform.parent = fx.transform;
		Animator anim = new GameObject("anim").AddComponent<Animator>();
		anim.transform.parent = fx.transform;
		fx.AddComponent<PlayParticleWithInTimeScale>();
		// Set when the component is added, before any frame runs.
		Assert.Equal(AnimatorUpdateMode.UnscaledTime, anim.updateMode);
		Time.timeScale = 0.5f;
		PlayerLoop.RunFrames(5, 0.1f);
		Assert.False(ps.isPlaying);
		// At time scale 0.5, five 0.1 s frames move the particle time by about the unscaled 0.5 s
		// rather than 0.25, though it isn't playing; once the static time scale is set back to 1,
		// it plays.
		Assert.InRange(ps.time, 0.39f, 0.51f);
		Time.timeScale = 1;
		PlayerLoop.Step(0.1f);
		Assert.True(ps.isPlaying);
	}

	[Fact]
	public void PlayAnimationRepeatsWithAGapThenCallsBackOnce()
	{
		GameObject hero = new GameObject("hero");
		Animator ani = hero.AddComponent<Animator>();
		ani.runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip("idle", 3), new AnimationClip("jump", 1));
		Assert.True(LuaHelper.hasAnimation(ani, "jump"));
		Assert.Equal(1, LuaHelper.getAnimationTime(ani, "jump"));
		int calls = 0;
		// The checks fit two plays of the 1 s clip with a 0.5 s gap between them: idle at 1.2 s,
		// playing at 2.0 s, and done with one callback by 3.4 s.
		LuaHelper.PlayAnimation(ani, "jump", 2, 0.5f, go => calls++);
		PlayerLoop.RunFrames(12, 0.1f);
		Assert.Equal(0, ani.speed);
		PlayerLoop.RunFrames(8, 0.1f);
		Assert.Equal(1, ani.speed);
		Assert.Equal(0, calls);
		PlayerLoop.RunFrames(14, 0.1f);
		Assert.Equal(1, calls);
		Assert.Equal(0, ani.speed);
		// Thirty more frames bring no second callback.
		PlayerLoop.RunFrames(30, 0.1f);
		Assert.Equal(1, calls);
		// A PlayAnimation2 run replaces the callback of an unfinished PlayAnimation run.
		LuaHelper.PlayAnimation(ani, "jump", 1, 0, go => calls++);
		LuaHelper.PlayAnimation2(ani, "jump", 1, 0, 0);
		PlayerLoop.RunFrames(20, 0.1f);
		// Both runs end within 2 s with speed back at 0, and the counter stays at 1.
		Assert.Equal(0, ani.speed);
		Assert.Equal(1, calls);
	}
}
