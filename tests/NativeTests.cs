using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

public class NativeTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "native-" + Guid.NewGuid().ToString("N"));

	public NativeTests()
	{
		Directory.CreateDirectory(dir);
	}

	public void Dispose()
	{
		LZMA.SetCompressLevel(5);
		Directory.Delete(dir, true);
	}

	static byte[] Text(int lines)
	{
		StringBuilder sb = new StringBuilder();
		Random rnd = new Random(lines);
		for (int i = 0; i < lines; i++)
		{
			sb.Append("line ").Append(rnd.Next(5000)).Append(" of the file\n");
		}
		return Encoding.ASCII.GetBytes(sb.ToString());
	}

	string MakeZip(params (string name, byte[] data)[] entries)
	{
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
		Assert.Equal(text.Length, packed[5] << 24 | packed[6] << 16 | packed[7] << 8 | packed[8]);
		Assert.Equal(text, LZMA.Decompress(packed));

		string plain = Path.Combine(dir, "a.bin"), lz = Path.Combine(dir, "a.lz"), back = Path.Combine(dir, "a.out");
		File.WriteAllBytes(plain, Text(20000));
		LZMA.SetCompressLevel(0);
		Assert.True(LZMA.CompressFile(plain, lz));
		long fast = new FileInfo(lz).Length;
		LZMA.SetCompressLevel(9);
		Assert.True(LZMA.CompressFile(plain, lz));
		Assert.True(new FileInfo(lz).Length < fast);
		Assert.True(LZMA.DecompressFile(lz, back));
		Assert.Equal(File.ReadAllBytes(plain), File.ReadAllBytes(back));
		Assert.False(LZMA.DecompressFile(plain, back));

		string newer = Path.Combine(dir, "b.bin"), patch = Path.Combine(dir, "b.patch"), rebuilt = Path.Combine(dir, "b.out");
		byte[] changed = File.ReadAllBytes(plain);
		changed[100] = (byte)'#';
		Array.Resize(ref changed, changed.Length + 500);
		File.WriteAllBytes(newer, changed);
		Assert.True(LZMA.DiffFile(plain, newer, patch));
		Assert.True(LZMA.PatchFile(plain, patch, rebuilt));
		Assert.Equal(changed, File.ReadAllBytes(rebuilt));

		string apk = MakeZip(("assets/a.txt", text), ("assets/empty", new byte[0]));
		Assert.Equal(text, LZMA.LoadFileFromAPK(apk, "assets/a.txt"));
		Assert.True(LZMA.FileExistsInAPK(apk, "assets/a.txt"));
		Assert.Equal(text.Length, LZMA.GetFileLengthInAPK(apk, "assets/a.txt"));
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
		new Random(7).NextBytes(noise);
		byte[] packed = LZMA.Compress(noise);
		Assert.True(packed.Length > noise.Length);
		Assert.Equal(noise, LZMA.Decompress(packed));
	}

	[Fact]
	public void DecompressRefusesOversizedOrWrongHeader()
	{
		byte[] packed = LZMA.Compress(Text(100));
		byte[] huge = (byte[])packed.Clone();
		huge[5] = 0x0C;
		huge[6] = 0x80;
		huge[7] = 0;
		huge[8] = 1;
		Assert.Null(LZMA.Decompress(huge));
		byte[] small = (byte[])packed.Clone();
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
		string game = EmojiUtil.SystemToGame("hi " + smile + "\u2764\uFE0F@9999!");
		Assert.Equal("hi @0000@0034@9999!", game);
		var tokens = TUILex.tokenScanner(game);
		Assert.Equal(new[] { 0, 34, 9999 }, tokens.FindAll(t => t.type == SecType.Emotion).ConvertAll(t => t.emoIndex));
		Assert.Equal("hi \uE415\uE022@9999!", EmojiUtil.EngineToSystem(game, false));
		Assert.Equal("hi " + smile + "\u2764@9999!", EmojiUtil.EngineToSystem(game, true));
		Assert.Equal("hi !", EmojiUtil.removeSystemEmojis("hi " + smile + "\uE022!"));
		Assert.Equal(34, EmojiUtil.GetEmojiIndex(0xE022));
		Assert.Equal(34, EmojiUtil.GetEmojiIndex(0x2764));
		Assert.Equal(-1, EmojiUtil.GetEmojiIndex('a'));
		Assert.True(EmojiUtil.EmoCount > 34);
	}
}
