/*
 * Tests the NGUI replacement and the helpers built on it: UIFactory pooling and its per-UI cache
 * folders, LuaHelper's grid, gray, anchor, alignment, curve and callback helpers, slider tweens,
 * CheatUI, AutoChangeStartAlpha, LanguageSelection and TUISymbolView's atlas emoticons. Each test
 * starts with an empty player loop and factory and no Lua manager, and time moves only through
 * PlayerLoop steps. Lua callbacks are checked by having them append tags to a global string, which
 * Calls reads and empties.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using LuaInterface;
using UnityEngine;
using Xunit;

// Jobs 23, 24, 25, 28 (CheatUI), 29 (AutoChangeStartAlpha) and 31 on the NGUI replacement.
public class NguiTests
{
	public NguiTests()
	{
		PlayerLoop.Reset();
		UIFactory.clear();
		// A manager left by an earlier test would carry its Lua state and globals into this one.
		if (LuaScriptMgr.Instance != null) LuaScriptMgr.Instance.Destroy();
	}

	/// <summary>A Lua state whose OnEvent and mark(tag) functions append to the global 'calls'.</summary>
	static void StartLua()
	{
		// Every mark(tag) closure appends its tag to calls; OnEvent appends "code text;", the form
		// in which CheatUI's commands arrive.
		LuaScriptMgr.create();
		LuaScriptMgr.lua.DoString("calls = '' function mark(tag) return function() calls = calls .. tag end end " +
			"function OnEvent(code, text) calls = calls .. code .. ' ' .. tostring(text) .. ';' end");
	}

	static LuaFunction Mark(string tag)
	{
		// The closure is kept in the global f<tag> so GetFunction can return it; a repeated tag
		// overwrites that global.
		LuaScriptMgr.lua.DoString("f" + tag + " = mark('" + tag + "')");
		return LuaScriptMgr.lua.GetFunction("f" + tag);
	}

	static string Calls()
	{
		// Reads and clears in one chunk, so each assert sees only the calls made since the
		// previous Calls.
		return (string)LuaScriptMgr.lua.DoString("local c = calls calls = '' return c")[0];
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	[Fact]
	public void UIFactoryReusesCopiesAndParksSubUIsInCache()
	{
		GameObject prefab = new GameObject("Item");
		GameObject root = new GameObject("Root");
		GameObject a = UIFactory.spawn(prefab, root.transform, null);
		Assert.Equal(root.transform, a.transform.parent);
		// While a is active a second spawn makes a new copy; once a is deactivated it is handed
		// back and made active again.
		Assert.NotSame(a, UIFactory.spawn(prefab, root.transform, null));
		a.SetActive(false);
		Assert.Same(a, UIFactory.spawn(prefab, root.transform, null));
		Assert.True(a.activeSelf);

		GameObject main = Child("Main", root);
		GameObject cache = Child("cache_xxx", main);
		cache.SetActive(false);
		GameObject sub = UIFactory.spawn(prefab, main.transform, main);
		// deSpawnUI hides main and moves the sub-UI spawned with it into main's inactive cache_xxx
		// child, itself inactive; spawning again for main brings the same object back under main.
		UIFactory.deSpawnUI(main);
		Assert.False(main.activeSelf);
		Assert.Equal(cache.transform, sub.transform.parent);
		Assert.False(sub.activeSelf);
		main.SetActive(true);
		Assert.Same(sub, UIFactory.spawn(prefab, main.transform, main));
		Assert.Equal(main.transform, sub.transform.parent);
		Assert.True(sub.activeInHierarchy);

		// destroy drops the object from the pool at once, but the object itself is gone only after
		// the next frame.
		UIFactory.destroy(sub);
		Assert.False(UIFactory.isCache(sub));
		PlayerLoop.Step(0.02f);
		Assert.True(sub == null);
		Assert.True(UIFactory.isCache(a));

		// A parked sub-UI taken by another main UI stays there when the first is put away again; one
		// destroyed with its main UI, or left at the scene root, is not taken.
		GameObject sub2 = UIFactory.spawn(prefab, main.transform, main);
		UIFactory.deSpawnUI(main);
		GameObject other = Child("Other", root);
		Child("cache_xxx", other).SetActive(false);
		// sub2 still lies parked in main's cache when other's spawn takes it.
		Assert.Same(sub2, UIFactory.spawn(prefab, other.transform, other));
		main.SetActive(true);
		UIFactory.deSpawnUI(main);
		Assert.Equal(other.transform, sub2.transform.parent);
		Assert.True(sub2.activeSelf);
		GameObject gone = Child("Gone", root);
		Child("cache_xxx", gone).SetActive(false);
		GameObject sub4 = UIFactory.spawn(prefab, gone.transform, gone);
		UIFactory.deSpawnUI(gone);
		UIFactory.destroy(gone);
		PlayerLoop.Step(0.02f);
		Assert.False(UIFactory.isCache(sub4));
		GameObject bare = Child("Bare", root);
		GameObject sub3 = UIFactory.spawn(prefab, bare.transform, bare);
		UIFactory.deSpawnUI(bare);
		Assert.Null(sub3.transform.parent);
		Assert.NotSame(sub3, UIFactory.spawn(prefab, other.transform, other));
		// clear empties the whole pool, the loose copy a included.
		UIFactory.clear();
		Assert.False(UIFactory.isCache(a));
	}

	[Fact]
	public void GridAndChildrenHelpersParkPooledChildrenAndDestroyTheRest()
	{
		GameObject prefab = new GameObject("Cell");
		GameObject panel = new GameObject("Panel");
		GameObject cache = Child("cache_xxx", panel);
		UIGrid grid = Child("Grid", panel).AddComponent<UIGrid>();
		grid.hideInactive = true;
		GameObject pooled = UIFactory.spawn(prefab, grid.transform, null);
		GameObject plain = Child("Plain", grid.gameObject);
		// Pooled children go to the panel's cache_xxx, inactive; other children are destroyed at
		// once, so plain is null and the grid is empty on return. hideInactive is turned off as
		// well.
		LuaHelper.UIGridClearCache(grid, panel);
		Assert.False(grid.hideInactive);
		Assert.Equal(0, grid.transform.childCount);
		Assert.Equal(cache.transform, pooled.transform.parent);
		Assert.False(pooled.activeSelf);
		Assert.True(plain == null);
		Assert.Same(pooled, UIFactory.spawn(prefab, grid.transform, null));

		Child("Plain2", grid.gameObject);
		// This helper destroys the unpooled child only at the end of the frame, so one child
		// remains until the step.
		LuaHelper.ClearAllChildrenCache(grid.gameObject, panel);
		Assert.Equal(cache.transform, pooled.transform.parent);
		Assert.Equal(1, grid.transform.childCount);
		PlayerLoop.Step(0.02f);
		Assert.Equal(0, grid.transform.childCount);

		Child("A", grid.gameObject);
		// ClearAllChildren is deferred the same way, while ClearAllChildrenImmediate and
		// UIGridClear empty the grid before returning.
		LuaHelper.ClearAllChildren(grid.gameObject);
		Assert.Equal(1, grid.transform.childCount);
		PlayerLoop.Step(0.02f);
		Assert.Equal(0, grid.transform.childCount);
		Child("B", grid.gameObject);
		LuaHelper.ClearAllChildrenImmediate(grid.gameObject);
		Assert.Equal(0, grid.transform.childCount);
		Child("C", grid.gameObject);
		LuaHelper.UIGridClear(grid);
		Assert.Equal(0, grid.transform.childCount);
	}

	[Fact]
	public void LuaHelperGraysAnchorsAndAlignsWidgets()
	{
		GameObject root = new GameObject("UIRoot");
		root.AddComponent<UIRoot>();
		GameObject panel = Child("Panel", root);
		panel.transform.localPosition = new Vector3(10, 20, 0);
		UISprite sprite = Child("Icon", panel).AddComponent<UISprite>();
		sprite.transform.localPosition = new Vector3(1, 2, 0);
		sprite.color = new Color(1, 0, 0, 0.5f);
		UIButton button = sprite.gameObject.AddComponent<UIButton>();
		button.hover = new Color(1, 1, 0, 0.25f);
		// Graying zeroes red, green and blue and keeps alpha, both on the sprite's colour and on
		// the button's hover; the button's default colour takes the sprite's grayed colour.
		LuaHelper.ChangeGray(panel, true);
		Assert.Equal(new Color(0, 0, 0, 0.5f), sprite.color);
		Assert.Equal(new Color(0, 0, 0, 0.25f), button.hover);
		Assert.Equal(new Color(0, 0, 0, 0.5f), button.defaultColor);
		// Local positions add up from the widget to the UIRoot: (1, 2) + (10, 20) = (11, 22).
		Assert.Equal(new Vector3(11, 22, 0), LuaHelper.GetNGUIFullScreenPos(sprite.gameObject));

		UIWidget frame = panel.AddComponent<UIWidget>();
		frame.width = 200;
		Vector4 offsets = new Vector4();
		offsets.x = 10;
		offsets.y = 5;
		offsets.z = -10;
		offsets.w = -5;
		// x and z inset the left and right edges, so the width is 200 − 10 − 10 = 180; y and w
		// give the height of 90, and with equal insets the centre stays on the panel's position
		// (10, 20, 0).
		LuaHelper.SetAnchor(sprite.gameObject, panel, offsets);
		Assert.Equal(180, sprite.width);
		Assert.Equal(90, sprite.height);
		Assert.Equal(new Vector3(10, 20, 0), sprite.transform.position);

		UILabel label = Child("Label", root).AddComponent<UILabel>();
		// Code 5 gives Right and code 2 gives Center.
		LuaHelper.SetLabelAlignment(label, 5);
		Assert.Equal(NGUIText.Alignment.Right, label.alignment);
		LuaHelper.SetLabelAlignment(label, 2);
		Assert.Equal(NGUIText.Alignment.Center, label.alignment);

		// Keys with flat tangents ease in: a quarter of the way gives 0.15625.
		TweenSliderValue tween = SliderTween(1);
		// With both tangents zero the curve is 3t² − 2t³. Two frames of 0.25 s advance the
		// one-second tween by 0.25, since the first frame counts no time, and 3 × 0.0625 − 2 ×
		// 0.015625 = 0.15625.
		LuaHelper.SetAnimationCurve(tween, "0_0_0_0_1_1_0_0");
		PlayerLoop.RunFrames(2, 0.25f);
		Assert.Equal(0.15625f, tween.value, 5);
	}

	static TweenSliderValue SliderTween(int style)
	{
		GameObject go = new GameObject("Bar");
		go.AddComponent<UISlider>();
		TweenSliderValue tween = go.AddComponent<TweenSliderValue>();
		LuaHelper.SetTweenStyle(tween, style);
		return tween;
	}

	[Fact]
	public void SliderTweenFinishesOnceThenLoopsAsSet()
	{
		// Real time starts counting on the first frame, so at 0.25 s a frame a one-second tween
		// reaches 1 on the fifth and ends on the sixth.
		TweenSliderValue tween = SliderTween(1);
		int finished = 0;
		tween.SetOnFinished(delegate() { finished++; });
		// Takes effect when the first run ends: the style turns to Loop and the value restarts at
		// 0.5.
		tween.SetLoopOnFinished(0.5f, 1f, 0.5f);
		PlayerLoop.RunFrames(3, 0.25f);
		Assert.Equal(0.5f, tween.value, 5);
		PlayerLoop.RunFrames(2, 0.25f);
		Assert.Equal(1f, tween.value, 5);
		Assert.Equal(0, finished);
		PlayerLoop.Step(0.25f);
		Assert.Equal(1, finished);
		Assert.Equal(UITweener.Style.Loop, tween.style);
		Assert.Equal(0.5f, tween.value, 5);
		PlayerLoop.RunFrames(3, 0.25f);
		Assert.Equal(0.75f, tween.value, 5);
		// The finish callback fires once only; the looping run keeps the tween enabled without
		// calling it again.
		Assert.Equal(1, finished);
		Assert.True(tween.enabled);
	}

	[Fact]
	public void LuaHelperHooksReachLuaFunctions()
	{
		StartLua();
		TweenSliderValue tween = SliderTween(1);
		tween.duration = 0.5f;
		// Both Lua functions are reached through LuaHelper wrappers; B fires on each value change
		// of the bar that the tween drives.
		LuaHelper.SetTweenOnfinish(tween, Mark("F"));
		LuaHelper.SetProgressBarValueChanged(tween.GetComponent<UIProgressBar>(), Mark("B"));
		// The bar goes 1, 0, 0.5, 1; the next frame ends the tween.
		PlayerLoop.RunFrames(3, 0.25f);
		Assert.Equal("BBB", Calls());
		PlayerLoop.RunFrames(3, 0.25f);
		Assert.Equal("F", Calls());
		// Once the finish hook is cleared, replaying the same frames logs only the value changes.
		LuaHelper.ClearTweenOnfinish(tween);
		tween.ResetToBeginning();
		tween.enabled = true;
		PlayerLoop.RunFrames(4, 0.25f);
		Assert.Equal("BBB", Calls());

		UIScrollView view = new GameObject("View").AddComponent<UIScrollView>();
		LuaHelper.SetScrollViewPressed(view, Mark("P"));
		LuaHelper.SetScrollViewStartMoving(view, Mark("D"));
		LuaHelper.SetScrollViewReleased(view, Mark("R"));
		LuaHelper.SetScrollViewStopMoving(view, Mark("S"));
		UICamera.Notify(view.gameObject, "OnPress", true);
		UICamera.Notify(view.gameObject, "OnDrag", new Vector2(8, 0));
		UICamera.Notify(view.gameObject, "OnDrag", new Vector2(8, 0));
		UICamera.Notify(view.gameObject, "OnPress", false);
		// Press, first drag and release each fire once; the second drag adds no second D.
		Assert.Equal("PDR", Calls());
		// Stop-moving comes later, once the view's movement after release settles within these 20
		// frames of 0.02 s.
		PlayerLoop.RunFrames(20, 0.02f);
		Assert.Equal("S", Calls());

		GameObject button = new GameObject("Button");
		LuaFunction click = Mark("C");
		UIEventListener.VoidDelegate del = LuaHelper.VoidDelegate(click);
		UIEventListener.Get(button).onClick = del;
		UICamera.Notify(button, "OnClick", null);
		Assert.Equal("C", Calls());
		// Removing the delegate disposes the Lua function; the listener still holds the delegate,
		// but a click no longer reaches Lua.
		LuaHelper.RemoveLuaFuncion(del);
		Assert.True(click.isDisposed());
		UICamera.Notify(button, "OnClick", null);
		Assert.Equal("", Calls());
	}

	static CheatUI OpenCheat()
	{
		GameObject go = Child("Cheat", new GameObject("CheatPanel"));
		go.AddComponent<UIInput>().label = Child("Text", go).AddComponent<UILabel>();
		CheatUI cheat = go.AddComponent<CheatUI>();
		cheat.buttonOkGo = Child("Ok", go);
		cheat.BtBagUpgrade = UIEventListener.Get(Child("Bag", go));
		// One frame lets the CheatUI start up and fill in its input before the test reads it.
		PlayerLoop.Step(0.02f);
		return cheat;
	}

	[Fact]
	public void CheatCommandGoesToLuaAndBecomesTheNextDefault()
	{
		// The remembered command is static; clearing it makes this open show the first-run default
		// "exp 0".
		typeof(CheatUI).GetField("lastCommand", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		StartLua();
		CheatUI cheat = OpenCheat();
		UIInput input = cheat.GetComponent<UIInput>();
		Assert.Equal("exp 0", input.label.text);
		Assert.Equal(1, input.label.maxLineCount);
		UICamera.Notify(cheat.BtBagUpgrade.gameObject, "OnClick", null);
		// The bag button sends its own command; each command seen here goes to OnEvent with code
		// -99.
		Assert.Equal("-99 bagUpgrade;", Calls());
		input.value = "[ff0000]gold 5[-]";
		input.isSelected = true;
		UICamera.Notify(cheat.buttonOkGo, "OnClick", null);
		// The OK button strips the colour markup before sending, destroys the panel at once and
		// clears the input's selection.
		Assert.True(cheat == null);
		Assert.Null((object)UIInput.selection);
		Assert.Equal("-99 gold 5;", Calls());

		cheat = OpenCheat();
		input = cheat.GetComponent<UIInput>();
		Assert.Equal("gold 5", input.value);
		// The short command "a" expands into eleven item commands and is not remembered: the next
		// open still shows "gold 5".
		input.value = "a";
		UICamera.Notify(cheat.buttonOkGo, "OnClick", null);
		string batch = Calls();
		Assert.StartsWith("-99 item 110101 20;-99 item 110201 20;", batch);
		Assert.EndsWith("-99 item 110901 20;-99 item 111701 20;-99 item 111601 20;", batch);
		Assert.Equal(11, batch.Split(';').Length - 1);
		Assert.Equal("gold 5", OpenCheat().GetComponent<UIInput>().value);
	}

	[Fact]
	public void AutoChangeStartAlphaSetsLabelColourAndSpriteAlpha()
	{
		UILabel label = new GameObject("Label").AddComponent<UILabel>();
		label.text = "hi";
		label.gameObject.AddComponent<AutoChangeStartAlpha>().a = 51;
		UISprite sprite = new GameObject("Sprite").AddComponent<UISprite>();
		sprite.gameObject.AddComponent<AutoChangeStartAlpha>().a = 102;
		PlayerLoop.Step(0.02f);
		// a is a byte value over 255: 51 gives 0.2 alpha on the label's colour, and 102 gives 0.4
		// on the sprite's.
		Assert.Equal(51 / 255f, label.color.a);
		Assert.Equal(102 / 255f, sprite.color.a);
	}

	/// <summary>A temporary data folder, set as dataPath and persistentDataPath, with one file under Resources.</summary>
	static string DataDir(string resource, string text)
	{
		string dir = Path.Combine(Path.GetTempPath(), "ngui-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Resources"));
		File.WriteAllText(Path.Combine(dir, "Resources", resource), text);
		// Both paths point at the same folder; the caller must delete it.
		Application.dataPath = dir;
		Application.persistentDataPath = dir;
		return dir;
	}

	[Fact]
	public void LanguageSelectionListsKnownLanguagesAndSetsTheChoice()
	{
		// The shipped languages; the choice is kept in a temp folder's PlayerPrefs.
		string dir = Path.Combine(Path.GetTempPath(), "ngui-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.dataPath = StartScene.FindDataPath();
		Application.persistentDataPath = dir;
		try
		{
			UIPopupList list = new GameObject("Language").AddComponent<UIPopupList>();
			// The stale item shows that LanguageSelection replaces the list instead of adding to
			// it.
			list.items.Add("old");
			list.gameObject.AddComponent<LanguageSelection>();
			PlayerLoop.Step(0.02f);
			Assert.Equal(new[] { "Chinese", "English" }, list.items);
			Assert.Equal("Chinese", list.value);
			list.value = "English";
			Assert.Equal("English", Localization.language);
			// A name that isn't one of the languages leaves Localization.language as it was.
			list.value = "Klingon";
			Assert.Equal("English", Localization.language);
		}
		finally
		{
			PlayerLoop.Reset();
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void SymbolViewPlacesAtlasEmoticonOverClearedPlaceholders()
	{
		UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		foreach (string name in new[] { "smile", "wink" })
		{
			UISpriteData data = new UISpriteData();
			data.name = name;
			atlas.spriteList.Add(data);
		}
		// GameEmojiUtil loads its atlas once, from the local resources; this test's atlas then
		// takes its place.
		string dir = DataDir("Atlas_Word.prefab", "Atlas_Word: UIAtlas\n");
		// The finally block removes these entries again and restores the saved atlas and count.
		IDictionary fileMap = (IDictionary)typeof(AssetBundleManager).GetField("fileMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		fileMap["Atlas_Word"] = "Atlas_Word";
		AssetBundleManager.localResources["Atlas_Word"] = "Atlas_Word";
		int count = GameEmojiUtil.EmoCount;
		UIAtlas before = GameEmojiUtil.EmoAtlas;
		GameEmojiUtil.EmoAtlas = atlas;
		GameEmojiUtil.EmoCount = 2;
		try
		{
			UILabel label = new GameObject("Chat").AddComponent<UILabel>();
			label.gameObject.AddComponent<TUISymbolView>();
			// A code past EmojiUtil's system emoji names an atlas emoticon; this one shows as
			// wink, the atlas's second sprite.
			string code = GameEmojiUtil.getGameStr(EmojiUtil.EmoCount + 1);
			label.text = "[u]a" + code + "b[/u]";
			PlayerLoop.Step(0.02f);

			// Font size 16 without a font: "__" stands in; a, _, _ and b each get a glyph and an
			// underline quad, and the two placeholders' four quads are made clear.
			Assert.Equal("[u]a__b[/u]", label.processedText);
			// Four glyphs, each a glyph quad and an underline quad of four vertices: 4 × 2 × 4 =
			// 32. The eight vertices of a come first, so the placeholders cover 8 to 23.
			Assert.Equal(32, label.geometry.cols.size);
			for (int i = 0; i < 32; i++)
				Assert.Equal(i >= 8 && i < 24 ? 0f : 1f, label.geometry.cols[i].a);
			UISprite emo = label.GetComponentInChildren<UISprite>();
			Assert.Equal("wink", emo.spriteName);
			Assert.Same(atlas, emo.atlas);
			Assert.Equal(1, emo.depth);
			Assert.Equal(30, emo.width);
			Assert.Equal(new Vector3(-15, -10, 0), emo.transform.localPosition);

			// New text replaces the picture. Fake bold draws each glyph four times: x, then the
			// placeholders' eight quads made clear.
			label.text = "[b]x" + code + "[/b]";
			PlayerLoop.Step(0.02f);
			Assert.True(emo == null);
			// Three glyphs drawn four times: 3 × 4 × 4 = 48, with the 16 vertices of x first.
			Assert.Equal(48, label.geometry.cols.size);
			for (int i = 0; i < 48; i++)
				Assert.Equal(i >= 16 ? 0f : 1f, label.geometry.cols[i].a);

			// A code out of range stays as five glyphs; the emoticon after it clears its own two.
			label.text = string.Format("@{0:D4}", EmojiUtil.EmoCount + 2) + code;
			PlayerLoop.Step(0.02f);
			// Five glyphs for the out-of-range code and two placeholders: 7 × 4 = 28, the last
			// eight, from 20, clear.
			Assert.Equal(28, label.geometry.cols.size);
			for (int i = 0; i < 28; i++)
				Assert.Equal(i >= 20 ? 0f : 1f, label.geometry.cols[i].a);

			// A font whose '_' is 7 wide (a font file of four tables: every glyph 7/16 of the size) takes five
			// of them for the 30 wide place; a font of 10 without glyph widths takes four; a font of 32 one,
			// drawn clear.
			byte[] ttf = new byte[140];
			int[] at = { 76, 80, 100, 136 };
			for (int t = 0; t < 4; t++)
			{
				System.Text.Encoding.ASCII.GetBytes(new[] { "cmap", "head", "hhea", "hmtx" }[t]).CopyTo(ttf, 12 + 16 * t);
				ttf[12 + 16 * t + 11] = (byte)at[t];
			}
			ttf[5] = 4; ttf[99] = 16; ttf[135] = 1; ttf[137] = 7;
			File.WriteAllBytes(Path.Combine(dir, "Resources", "Narrow.ttf"), ttf);
			UILabel narrow = new GameObject("Narrow").AddComponent<UILabel>();
			narrow.mFont = narrow.gameObject.AddComponent<UIFont>();
			narrow.mFont.dynamicFont = Resources.Load<Font>("Narrow");
			narrow.gameObject.AddComponent<TUISymbolView>();
			narrow.text = "a" + code;
			// The place is 30 wide; 4 × 7 = 28 falls short, so five underscores of 7 are used.
			Assert.Equal("a_____", narrow.processedText);
			UILabel small = new GameObject("Small").AddComponent<UILabel>();
			small.mFontSize = 10;
			small.gameObject.AddComponent<TUISymbolView>();
			small.text = "a" + code;
			Assert.Equal("a____", small.processedText);
			UILabel big = new GameObject("Big").AddComponent<UILabel>();
			big.mFontSize = 32;
			big.gameObject.AddComponent<TUISymbolView>();
			big.text = "a" + code;
			// The big label is read after a frame, once its geometry is built; the quad of a keeps
			// alpha 1, and the placeholder's, from vertex 4, is clear.
			PlayerLoop.Step(0.02f);
			Assert.Equal("a_", big.processedText);
			Assert.Equal(new[] { 1f, 0f }, new[] { big.geometry.cols[0].a, big.geometry.cols[4].a });
		}
		finally
		{
			GameEmojiUtil.EmoAtlas = before;
			GameEmojiUtil.EmoCount = count;
			fileMap.Remove("Atlas_Word");
			AssetBundleManager.localResources.Remove("Atlas_Word");
			PlayerLoop.Reset();
			Directory.Delete(dir, true);
		}
	}
}
