/*
 * Tests the native-backed helpers: the LZMA compressor with its PIPLZ header, its file, patch and
 * APK-entry tools, the emoji conversions, the thread-backed async decompress and save coroutines,
 * AssetFileManager's lookup on desktop and Android, and the symbol view's emoji pictures. Every
 * test instance gets its own temporary folder as dataPath and persistentDataPath. The constructor
 * clears the statics that cache paths and emoji textures, so a test never sees an earlier test's
 * folder. Coroutines run on a NativeHost and advance only through PlayerLoop steps, which Frames
 * drives until a condition holds.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Runs the coroutines of the tests.
public class NativeHost : MonoBehaviour
{
}

public class NativeTests : IDisposable
{
	/// <summary>
	/// A new folder per test instance; Dispose deletes it with everything the tests wrote.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "native-" + Guid.NewGuid().ToString("N"));
	readonly NativeHost host;

	public NativeTests()
	{
		PlayerLoop.Reset();
		Directory.CreateDirectory(dir);
		Application.dataPath = Path.Combine(dir, "Data");
		Application.persistentDataPath = Path.Combine(dir, "Persistent");
		ObbDownloader.ObbReady = false;
		// The cached paths must be dropped before InitPathInfo, or it and GameConfig would keep
		// pointing at the previous test's folder.
		ForgetPaths();
		AssetFileManager.InitPathInfo();
		// The texture manager's two static dictionaries are emptied by reflection, so a picture
		// loaded or still loading in an earlier test is not reused here.
		foreach (string f in new[] { "loadedTextures", "loadingTextures" })
		{
			((IDictionary)typeof(LZMA).Assembly.GetType("EmojiTextureManager").GetField(f, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		}
		host = new GameObject("host").AddComponent<NativeHost>();
	}

	/// <summary>
	/// Looked up once for the class; the symbol-view test adds an Atlas_Word entry, which Dispose
	/// takes out again.
	/// </summary>
	static IDictionary fileMap = (IDictionary)typeof(AssetBundleManager).GetField("fileMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	public void Dispose()
	{
		fileMap.Remove("Atlas_Word");
		AssetBundleManager.localResources.Remove("Atlas_Word");
		PlayerLoop.Reset();
		ForgetPaths();
		// The round-trip test sets levels 0 and 9; level 5 is set again for the tests that follow.
		LZMA.SetCompressLevel(5);
		Directory.Delete(dir, true);
	}

	// Forgets the paths GameConfig and AssetFileManager worked out from Application.
	static void ForgetPaths()
	{
		foreach (string f in new[] { "inited", "_dataPath", "_cachePath", "_dataPathWWW" })
		{
			typeof(GameConfig).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, f == "inited" ? (object)false : null);
		}
		typeof(AssetFileManager).GetField("_platformPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	static void Frames(Func<bool> until)
	{
		// The condition is checked before each step, so nothing runs when it already holds. After
		// 500 steps, 10 s of game time, it gives up silently and leaves the asserts to report the
		// failure. The 2 ms sleep gives worker threads real time between frames.
		for (int i = 0; i < 500 && !until(); i++)
		{
			PlayerLoop.Step(0.02f);
			Thread.Sleep(2);
		}
	}

	static byte[] Text(int lines)
	{
		StringBuilder sb = new StringBuilder();
		// Seeded with the line count, so equal counts give equal bytes;
		// DecompressRefusesOversizedOrWrongHeader relies on Text(100) having the same length both
		// times it is made.
		System.Random rnd = new System.Random(lines);
		for (int i = 0; i < lines; i++)
		{
			sb.Append("line ").Append(rnd.Next(5000)).Append(" of the file\n");
		}
		return Encoding.ASCII.GetBytes(sb.ToString());
	}

	string MakeZip(params (string name, byte[] data)[] entries)
	{
		// ZipFile.Open in Create mode refuses an existing file, so MakeZip can run only once per
		// test instance.
		string path = Path.Combine(dir, "app.apk");
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		{
			foreach (var e in entries)
			{
				using (Stream s = zip.CreateEntry(e.name).Open())
				{
					s.Write(e.data, 0, e.data.Length);
				}
			}
		}
		return path;
	}

	// Job 15: the LZMA tools, buffers, files, compression level, patches and APK entries.
	[Fact]
	public void LzmaToolsRoundTrip()
	{
		byte[] text = Text(400);
		byte[] packed = LZMA.Compress(text);
		Assert.True(AssetFileManager.IsPIPLZ(packed));
		// The header holds the unpacked length big-endian in bytes 5 to 8.
		Assert.Equal(text.Length, packed[5] << 24 | packed[6] << 16 | packed[7] << 8 | packed[8]);
		Assert.Equal(text, LZMA.Decompress(packed));

		string plain = Path.Combine(dir, "a.bin"), lz = Path.Combine(dir, "a.lz"), back = Path.Combine(dir, "a.out");
		File.WriteAllBytes(plain, Text(4000));
		LZMA.SetCompressLevel(0);
		Assert.True(LZMA.CompressFile(plain, lz));
		long fast = new FileInfo(lz).Length;
		LZMA.SetCompressLevel(9);
		Assert.True(LZMA.CompressFile(plain, lz));
		Assert.True(new FileInfo(lz).Length < fast);
		Assert.True(LZMA.DecompressFile(lz, back));
		Assert.Equal(File.ReadAllBytes(plain), File.ReadAllBytes(back));
		// A file without the PIPLZ header makes DecompressFile return false.
		Assert.False(LZMA.DecompressFile(plain, back));

		string newer = Path.Combine(dir, "b.bin"), patch = Path.Combine(dir, "b.patch"), rebuilt = Path.Combine(dir, "b.out");
		byte[] changed = File.ReadAllBytes(plain);
		changed[100] = (byte)'#';
		// Resize appends 500 zero bytes, so the patch has to carry both a changed byte and growth.
		Array.Resize(ref changed, changed.Length + 500);
		File.WriteAllBytes(newer, changed);
		Assert.True(LZMA.DiffFile(plain, newer, patch));
		Assert.True(LZMA.PatchFile(plain, patch, rebuilt));
		Assert.Equal(changed, File.ReadAllBytes(rebuilt));

		string apk = MakeZip(("assets/a.txt", text), ("assets/empty", new byte[0]));
		Assert.Equal(text, LZMA.LoadFileFromAPK(apk, "assets/a.txt"));
		Assert.True(LZMA.FileExistsInAPK(apk, "assets/a.txt"));
		Assert.Equal(text.Length, LZMA.GetFileLengthInAPK(apk, "assets/a.txt"));
		// An empty entry loads as an empty array yet counts as absent, while a missing entry loads
		// as null; a missing APK gives a negative length.
		Assert.Empty(LZMA.LoadFileFromAPK(apk, "assets/empty"));
		Assert.False(LZMA.FileExistsInAPK(apk, "assets/empty"));
		Assert.Null(LZMA.LoadFileFromAPK(apk, "assets/none"));
		Assert.False(LZMA.FileExistsInAPK(apk, "assets/none"));
		Assert.True(LZMA.GetFileLengthInAPK(Path.Combine(dir, "none.apk"), "assets/a.txt") < 0);
	}

	[Fact]
	public void CompressRetriesWithLargerBufferForIncompressibleData()
	{
		byte[] noise = new byte[3000];
		new System.Random(7).NextBytes(noise);
		byte[] packed = LZMA.Compress(noise);
		// Random bytes don't shrink, so the output is longer than the input, and it must still
		// round-trip.
		Assert.True(packed.Length > noise.Length);
		Assert.Equal(noise, LZMA.Decompress(packed));
	}

	[Fact]
	public void DecompressRefusesOversizedOrWrongHeader()
	{
		byte[] packed = LZMA.Compress(Text(100));
		byte[] huge = (byte[])packed.Clone();
		// Rewrites the big-endian length in bytes 5 to 8 to a value far larger than the data
		// holds; Decompress returns null for it.
		huge[5] = 0x0C;
		huge[6] = 0x80;
		huge[7] = 0;
		huge[8] = 1;
		Assert.Null(LZMA.Decompress(huge));
		byte[] small = (byte[])packed.Clone();
		// Text(100) is under 65536 bytes, so bytes 5 and 6 are already zero and only the low two
		// need rewriting; a length one short also gives null.
		int shorter = Text(100).Length - 1;
		small[7] = (byte)(shorter >> 8);
		small[8] = (byte)shorter;
		Assert.Null(LZMA.Decompress(small));
	}

	// Job 25, emoji part: system emoji become the engine's "@dddd" codes the chat lexer reads, and come back.
	[Fact]
	public void EmojiConvertsBetweenSystemAndEngine()
	{
		string smile = char.ConvertFromUtf32(0x1F604);
		// U+1F604 becomes @0000, and the heart with its U+FE0F selector becomes @0034, the
		// selector dropped; the "@9999" already in the text passes through unchanged.
		string game = EmojiUtil.SystemToGame("hi " + smile + "\u2764\uFE0F@9999!");
		Assert.Equal("hi @0000@0034@9999!", game);
		var tokens = TUILex.tokenScanner(game);
		// The lexer reads 9999 as an emotion too, though SystemToGame made no such code.
		Assert.Equal(new[] { 0, 34, 9999 }, tokens.FindAll(t => t.type == SecType.Emotion).ConvertAll(t => t.emoIndex));
		// GameToSystem gives private-use code points, while EngineToSystem with true gives the
		// standard ones, the heart without its selector.
		Assert.Equal("hi \uE415\uE022@9999!", EmojiUtil.GameToSystem(game));
		Assert.Equal("hi " + smile + "\u2764@9999!", EmojiUtil.EngineToSystem(game, true));
		Assert.Equal("hi !", EmojiUtil.removeSystemEmojis("hi " + smile + "\uE022!"));
		// Both the private-use and the standard heart map to index 34; a plain letter gives -1.
		Assert.Equal(34, EmojiUtil.GetEmojiIndex(0xE022));
		Assert.Equal(34, EmojiUtil.GetEmojiIndex(0x2764));
		Assert.Equal(-1, EmojiUtil.GetEmojiIndex('a'));
		Assert.True(EmojiUtil.EmoCount > 34);
	}

	// Job 15, asynchronous part: decompression and saving on worker threads, awaited by coroutines.
	[Fact]
	public void AsyncDecompressAndSaveThroughCoroutines()
	{
		// Small enough for the array to move when the heap is compacted.
		byte[] text = Text(300);
		object[] unpacked = new object[1];
		// savedNowhere starts true so the test can see the failing save set it to false; the
		// folder "none" is never made.
		bool[] saved = { false }, savedNowhere = { true };
		string path = Path.Combine(dir, "saved.bin");
		host.StartCoroutine(AsyncUtil.LZMADecompressAsync(LZMA.Compress(text), unpacked));
		host.StartCoroutine(AsyncUtil.SaveFileAsync(path, text, saved));
		host.StartCoroutine(AsyncUtil.SaveFileAsync(Path.Combine(dir, "none", "x.bin"), text, savedNowhere));
		Frames(() =>
		{
			// A forced, blocking, compacting full collection each frame can move managed arrays
			// while the worker threads run; the asserts then show the results still match.
			GC.Collect(2, GCCollectionMode.Forced, true, true);
			return unpacked[0] != null && saved[0] && !savedNowhere[0];
		});
		Assert.Equal(text, unpacked[0]);
		Assert.True(saved[0]);
		Assert.Equal(text, File.ReadAllBytes(path));
		Assert.False(savedNowhere[0]);
	}

	// Job 14: a downloaded file comes before the built-in one; PIPLZ files are unpacked; on Android the
	// built-in files are entries of the APK, read through jar:file:// by LoadFileSync and LoadFileAsync.
	[Fact]
	public void AssetFileManagerFindsAndLoadsFiles()
	{
		byte[] text = Text(300);
		string builtin = Path.Combine(dir, "Data", "StreamingAssets");
		Directory.CreateDirectory(builtin);
		File.WriteAllBytes(Path.Combine(builtin, "a.dat"), LZMA.Compress(text));
		// With no downloaded copy, FindFile returns the StreamingAssets path joined by '/', and
		// LoadFileSync unpacks the PIPLZ content.
		Assert.Equal(builtin + "/a.dat", AssetFileManager.FindFile("a.dat"));
		Assert.Equal(text, AssetFileManager.LoadFileSync("a.dat"));
		// A one-byte file without the PIPLZ header, put in the download folder, is then found
		// first and returned as it is.
		File.WriteAllBytes(AssetFileManager.downloadPath + "a.dat", new byte[] { 7 });
		Assert.Equal(new byte[] { 7 }, AssetFileManager.LoadFileSync("a.dat"));

		Application.platform = RuntimePlatform.Android;
		Application.dataPath = MakeZip(("assets/b.dat", LZMA.Compress(text)), ("assets/c.txt", text));
		ForgetPaths();
		AssetFileManager.InitPathInfo();
		Directory.CreateDirectory(AssetFileManager.downloadPath);
		string found = AssetFileManager.FindFile("b.dat");
		Assert.Equal("jar:file://" + Application.dataPath + "!/assets/b.dat", found);
		Assert.True(AssetFileManager.IsFileExists(found));
		Assert.False(AssetFileManager.IsFileExists(AssetFileManager.FindFile("none.dat")));
		// c.txt is stored plain, so its length is the text's own; b.dat is PIPLZ and comes back
		// unpacked both by LoadFileSync and by LoadFileAsync.
		Assert.Equal(text.Length, AssetFileManager.GetFileLength(AssetFileManager.FindFile("c.txt")));
		Assert.Equal(text, AssetFileManager.LoadFileSync("b.dat"));
		LoadFileRequest req = new LoadFileRequest("b.dat");
		host.StartCoroutine(AssetFileManager.LoadFileAsync(req));
		Frames(() => req.data != null);
		Assert.Equal(text, req.data);
	}

	// Job 25, emoji part: a native emoji code in a label gets its picture from the cache, or else from the
	// address config.txt names, which then caches it; the picture is placed at the placeholder.
	[Fact]
	public void SymbolViewPlacesCachedAndDownloadedNativeEmoji()
	{
		byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 40, 0, 0, 0, 30 };
		// The emoticon atlas that GameEmojiUtil loads once, from the local resources.
		Directory.CreateDirectory(Path.Combine(dir, "Data", "Resources"));
		File.WriteAllText(Path.Combine(dir, "Data", "Resources", "Atlas_Word.prefab"), "Atlas_Word: UIAtlas\n");
		// Both tables must name Atlas_Word for the one-time atlas load to find the prefab written
		// above.
		fileMap["Atlas_Word"] = "Atlas_Word";
		AssetBundleManager.localResources["Atlas_Word"] = "Atlas_Word";
		GameConfig.LocalMode = true;
		Directory.CreateDirectory(GameConfig.cachePath + "/Emoji");
		// The heart is index 34, so this cached file serves it without any download.
		File.WriteAllBytes(GameConfig.cachePath + "/Emoji/34.png", png);
		UILabel label = new GameObject("label").AddComponent<UILabel>();
		label.gameObject.AddComponent<TUISymbolView>();
		label.text = EmojiUtil.SystemToGame("I \u2764 you");
		PlayerLoop.Step(0.02f);
		UITexture pic = label.GetComponentInChildren<UITexture>();
		Assert.Equal(40, pic.mainTexture.width);
		// The picture is drawn 30 wide though its texture is 40 wide, and sits right of the
		// label's first vertex, over the "__" placeholder.
		Assert.Equal(30, pic.width);
		Assert.Equal("I __ you", label.processedText);
		Assert.True(pic.transform.localPosition.x > label.geometry.verts.buffer[0].x);

		Directory.CreateDirectory(Path.Combine(dir, "srv", "emoji"));
		File.WriteAllBytes(Path.Combine(dir, "srv", "emoji", "0.png"), png);
		FileServer server = new FileServer(Path.Combine(dir, "srv"));
		server.Start(0);
		Directory.CreateDirectory(GameConfig.dataPath);
		// The smiling face is index 0, so its picture is fetched as 0.png under this address,
		// which is read back from the running server.
		File.WriteAllText(GameConfig.dataPath + "/config.txt", "EmojiURL=" + server.Url + "emoji/\r\n");
		GameConfig.loadConfig();
		UILabel chat = new GameObject("chat").AddComponent<UILabel>();
		chat.gameObject.AddComponent<TUISymbolView>();
		chat.text = EmojiUtil.SystemToGame("hi " + char.ConvertFromUtf32(0x1F604));
		Frames(() => chat.GetComponentInChildren<UITexture>() != null);
		server.Stop();
		UITexture downloaded = chat.GetComponentInChildren<UITexture>();
		Assert.Equal(40, downloaded.mainTexture.width);
		Assert.True(downloaded.transform.localPosition.x > chat.geometry.verts.buffer[0].x);
		// The downloaded bytes are also written to the cache as Emoji/0.png.
		Assert.Equal(png, File.ReadAllBytes(GameConfig.cachePath + "/Emoji/0.png"));
	}
}
