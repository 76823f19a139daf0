/*
 * Round-trips two binary formats. A PackageFile of named byte entries is saved to a stream and
 * loaded back, and the custom writer and reader are checked to produce big-endian bytes.
 */
using System.IO;
using Xunit;

public class DataFileTests
{
	[Fact]
	public void PackageFileSavedAndLoadedBack()
	{
		PackageFile pf = new PackageFile();
		pf.name = "pack";
		pf.version = 7;
		pf.AddFile("a.txt", new byte[] { 1, 2, 3 });
		pf.AddFile("b.txt", new byte[] { 4 });
		pf.AddFile("c.txt", new byte[] { 5, 6 });
		// A name already present gets its bytes replaced rather than a second entry, so a.txt now
		// holds 9,9 and stays first.
		pf.AddFile("a.txt", new byte[] { 9, 9 });
		pf.RemoveFile(1);
		MemoryStream ms = new MemoryStream();
		pf.Save(ms);

		PackageFile back = new PackageFile();
		back.Load(ms.ToArray());
		Assert.Equal("pack", back.name);
		Assert.Equal(7, back.version);
		Assert.Equal(2, back.GetFileCount());
		Assert.Equal("a.txt", back.GetFile(0).name);
		Assert.Equal(new byte[] { 9, 9 }, back.FindFile("a.txt"));
		Assert.Equal(new byte[] { 5, 6 }, back.FindFile("c.txt"));
		Assert.Null(back.FindFile("b.txt"));

		// a second package loaded into the same object leaves none of the first one's names
		PackageFile other = new PackageFile();
		other.AddFile("d.txt", new byte[] { 8 });
		ms = new MemoryStream();
		other.Save(ms);
		back.Load(ms.ToArray());
		Assert.Equal(new byte[] { 8 }, back.FindFile("d.txt"));
		Assert.Null(back.FindFile("a.txt"));
	}

	[Fact]
	public void BinaryWriterAndReaderRoundTripBigEndian()
	{
		MemoryStream ms = new MemoryStream();
		MyBinaryWriter w = new MyBinaryWriter(ms);
		w.WriteInt(0x01020304);
		w.WriteShort(-2);
		w.WriteUTF("数据");
		w.WriteFloat(1.5f);
		w.WriteBoolean(true);
		w.Flush();
		byte[] bytes = ms.ToArray();
		// Int and short go most significant byte first. The string's two-byte length is 6 for two
		// three-byte UTF-8 characters, which fill bytes 8 to 13, and 1.5f starts at 14 as
		// 0x3FC00000.
		Assert.Equal(new byte[] { 1, 2, 3, 4, 0xff, 0xfe, 0, 6 }, bytes[0..8]);
		Assert.Equal(new byte[] { 0x3f, 0xc0, 0, 0 }, bytes[14..18]);

		MyBinaryReader r = new MyBinaryReader(new MemoryStream(bytes));
		Assert.Equal(0x01020304, r.readInt());
		Assert.Equal(-2, r.readShort());
		Assert.Equal("数据", r.readUTF());
		Assert.Equal(1.5f, r.readFloat());
		Assert.True(r.readBoolean());
	}
}
