using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 32 (globals and events), 35 (utilities), 34 (device calls) and the lexer part of 25 (chat markup).
public class CoreTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Entries look like "Warning: key:core.key new value:two", the exact form the Contains checks
	/// match.
	/// </summary>
	readonly List<string> logs = new List<string>();

	public CoreTests()
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = dir;
		Application.logMessageReceived += (text, stack, type) => logs.Add(type + ": " + text);
		GameConfig.LogMode = true;
		// Drops handlers on 7001 left by another instance, so the event test's counts start from
		// zero.
		EventManager.clearEvent(7001);
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		GameMain.Instance = null;
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	[Fact]
	public void GlobalValueIsReplacedAndAMissingKeyGivesEmptyWithAWarning()
	{
		// A second set replaces the value and logs a warning with the key and the new value. An
		// absent key reads as an empty string, not null, and logs its own warning.
		HCGlobal.setGlobalValue("core.key", "one");
		HCGlobal.setGlobalValue("core.key", "two");
		Assert.Equal("two", HCGlobal.getGlobalValue("core.key"));
		Assert.Contains("Warning: key:core.key new value:two", logs);
		Assert.Equal("", HCGlobal.getGlobalValue("core.missing"));
		Assert.Contains("Warning: GlobalTable not contains key:core.missing", logs);
	}

	[Fact]
	public void EventHandlersRunPerRegistrationAndSurviveAThrowingOne()
	{
		// A logged error is also reported as a user-action step through GameMain; an inactive one starts no request.
		var host = new GameObject("GameMain");
		host.SetActive(false);
		GameMain.Instance = host.AddComponent<GameMain>();
		var got = new List<string>();
		Callback counting = args => got.Add(args == null ? "null" : (string)args[0]);
		Callback throwing = args => { throw new InvalidOperationException("handler failed"); };
		// counting is registered twice and each registration runs, so one send records "a" twice;
		// the throwing handler between them does not stop the third.
		EventManager.addEvent(7001, counting);
		EventManager.addEvent(7001, throwing);
		EventManager.addEvent(7001, counting);
		EventManager.sendEvent(7001, new object[] { "a" });
		Assert.Equal(new[] { "a", "a" }, got);
		Assert.Contains(logs, l => l.StartsWith("Error: EventCode=7001") && l.Contains("handler failed"));

		// One remove takes off only one of the two counting registrations. A send with no payload
		// then gives the remaining one null args, which it records as "null".
		EventManager.removeEvent(7001, counting);
		EventManager.removeEvent(7001, throwing);
		EventManager.sendEvent(7001);
		Assert.Equal(new[] { "a", "a", "null" }, got);
		EventManager.removeEvent(7001, counting);
		EventManager.sendEvent(7001);
		Assert.Equal(3, got.Count);

		// A handler that removes itself during dispatch lets the later ones run.
		Callback once = null;
		once = args => EventManager.removeEvent(7001, once);
		EventManager.addEvent(7001, once);
		EventManager.addEvent(7001, counting);
		EventManager.sendEvent(7001, new object[] { "b" });
		Assert.Equal(new[] { "a", "a", "null", "b" }, got);
	}

	[Fact]
	public void AsciiEncodingAndUnicodeEscapes()
	{
		// Each character, space included, becomes % and two uppercase hex digits: 'A' is %41, 'z'
		// is %7A and ' ' is %20.
		Assert.Equal("%41%7A%20%31", GameConfig.encodeASCII("Az 1"));
		Assert.Equal("A\u4e2dB\u00e9", GameConfig.decodeASCII("A\\u4e2dB\\u00E9"));
		// An escape too short at the end is copied as it is.
		Assert.Equal("x\u0041\\u12", GameConfig.decodeASCII("x\\u0041\\u12"));
		Assert.Equal("tail \\u12", GameConfig.decodeASCII("tail \\u12"));
	}

	[Fact]
	public void ClientSerialFallsBackToAGeneratedIdThatIsStoredAndReused()
	{
		SystemInfo.deviceUniqueIdentifier = "n/a";
		string first = GameConfig.getClientSerial();
		Assert.Matches("^auto[0-9]{14,}$", first);
		Assert.Equal(first, File.ReadAllText(Path.Combine(dir, "clientserial.data")));
		Assert.Equal(first, GameConfig.getClientSerial());

		SystemInfo.deviceUniqueIdentifier = "0123456789abcdef";
		Assert.Equal("0123456789abcdef", GameConfig.getClientSerial());
	}

	[Fact]
	public void LongFromTwoHalvesAndTimeZone()
	{
		// High 1 and low -1 give 0x1FFFFFFFF, so the low half is taken as unsigned 32 bits; sign
		// extension would give 0xFFFFFFFF instead.
		Assert.Equal(0x00000001FFFFFFFFL, LuaHelper.genLong(1, -1));
		Assert.Equal(-4294967296L + 5, LuaHelper.genLong(-1, 5));
		// India is 5:30 ahead of UTC all year: whole hours only.
		string tz = Environment.GetEnvironmentVariable("TZ");
		Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
		TimeZoneInfo.ClearCachedData();
		try
		{
			Assert.Equal(5, LuaHelper.getTimeZoneOffset());
		}
		finally
		{
			// Restores the earlier TZ, unsetting it when it was null, and clears the cache again
			// so later tests see the host zone.
			Environment.SetEnvironmentVariable("TZ", tz);
			TimeZoneInfo.ClearCachedData();
		}
	}

	// Scripts reach the generator through RandomLopWrap and the expression evaluator through cs.ComputeValue.
	static object[] Lua(string chunk)
	{
		LuaScriptMgr.create();
		return LuaScriptMgr.lua.DoString(chunk);
	}

	[Fact]
	public void SeededGeneratorRepeatsItsSequence()
	{
		object[] r = Lua(@"local a, b = RandomLop.New(20160727), RandomLop.New()
			b:setSeed(20160727)
			local same = true
			for i = 1, 50 do
				local n = a:nextInt(6)
				same = same and n == b:nextInt(6) and n >= 0 and n < 6
			end
			same = same and a:nextInt() == b:nextInt() and a:getCount(3, 5) == b:getCount(3, 5) and a:hit(1, 2) == b:hit(1, 2)
			local index = a:getIndex()
			a:setSeed(42)
			return same, index, a:nextInt(10), a:nextInt(10), RandomLop.New(42):nextInt()");
		// getIndex follows 53 calls on a: 50 in the loop and three after it. The final value is
		// the first nextInt() of a new generator seeded 42.
		Assert.Equal(new object[] { true, 53.0, 0.0, 3.0, -1170105035.0 }, r);
	}

	[Fact]
	public void ArithmeticWithPrecedenceAndParentheses()
	{
		object[] r = Lua("return cs.ComputeValue('2 + 3 * 4'), cs.ComputeValue('(2+3)*4'), cs.ComputeValue('10 / -4'), cs.ComputeValue('8 - 4 - 3'), pcall(cs.ComputeValue, '(1 + 2')");
		// 2+3*4 gives 14, so * binds first. 8-4-3 gives 1, so subtraction groups left to right. 10
		// / -4 shows a unary minus is accepted after an operator.
		Assert.Equal(new object[] { 14.0, 20.0, -2.5, 1.0, false }, r[..5]);
		Assert.Contains("missing ')'", (string)r[5]);
	}

	[Fact]
	public void DeviceCallsGiveTheDefaultsAndWarnOffADevice()
	{
		Assert.Equal("com.pip.lop", GameConfig.getPackageName());
		Assert.Equal("", GameConfig.getPhoneNumber());
		Assert.Equal("", GameConfig.getLocalLanguage());
		LuaHelper.InvokeCmd("cmd", "p");
		// Four JNI warnings are expected across the three getters and InvokeCmd.
		Assert.Equal(4, logs.FindAll(l => l.StartsWith("Warning:") && l.Contains("JNI")).Count);
		Assert.Contains("Log: getPackageName = com.pip.lop", logs);
	}

	// Job 33: the web view's calls reach the Android plug-in class, which is not there off a device.
	[Fact]
	public void WebViewCallsReachTheAndroidPlugin()
	{
		WebView view = new GameObject("web").AddComponent<WebView>();
		Exception e = Assert.ThrowsAny<Exception>(() => view.Show());
		Assert.Contains("com.evverio.webview.WebViewPlugin", e.Message);
		Assert.ThrowsAny<Exception>(() => view.Create(0, 0, 100, 100));
		// A Color32 with RGBA 255,0,0,255 packs in ARGB order to 0xFFFF0000, which is negative as
		// an int, hence unchecked.
		Assert.Equal(unchecked((int)0xFFFF0000), WebView.GetAndroidColor(new Color32(255, 0, 0, 255)));
	}

	[Fact]
	public void ChatMarkupIsCleanedAndLexed()
	{
		Assert.Equal("[b]x] [y", TUILex.clearStr("[[b]]x]] [[y"));
		string text = "[u]hi[/u]  @0007[ff0000]a[-][b]b[/b][s]c[/s][i]d[/i][12345]@12x";
		List<EmoToken> tokens = TUILex.tokenScanner(text);
		var seen = new List<string>();
		foreach (EmoToken t in tokens)
		{
			Assert.Equal(t.value, text.Substring(t.index, t.length));
			seen.Add(t.type + ":" + t.value);
		}
		// Plain text, the five-digit bracket and "@12x" give no token, and two spaces form a
		// single Space token.
		Assert.Equal(new[] { "UnderLineIn:[u]", "UnderLineOut:[/u]", "Space:  ", "Emotion:@0007", "ColorIn:[ff0000]", "ColorOut:[-]",
			"BoldIn:[b]", "BoldOut:[/b]", "DelLineIn:[s]", "DelLineOut:[/s]", "ItalicIn:[i]", "ItalicOut:[/i]" }, seen);
		// The emotion token's number is parsed from its digits, so 0007 gives 7.
		Assert.Equal(7, tokens[3].emoIndex);
		// The list is empty even though this input ends in two spaces, which formed a Space token
		// in the text above.
		Assert.Empty(TUILex.tokenScanner("plain@12x[q]  "));

		// An unmatched bracket before another one; four brackets give two, also after a closing one.
		System.Threading.Tasks.Task<string> open = System.Threading.Tasks.Task.Run(() => TUILex.clearStr("[a[b"));
		Assert.True(open.Wait(5000));
		Assert.Equal("[a[b", open.Result);
		Assert.Equal("[[x]] [[y", TUILex.clearStr("[[[[x]]]] [[[[y"));
		Assert.Equal("[-][1]", TUILex.clearStr("[-][[1]]"));
	}
}
