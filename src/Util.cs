using System;
using System.IO;

public static class Util
{
	private static System.Random random = new System.Random();

	/// <summary>
	/// Milliseconds since 1970-01-01 UTC.
	/// </summary>
	public static long GetTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	/// <summary>
	/// A random int in [min, max).
	/// </summary>
	public static int Random(int min, int max)
	{
		return random.Next(min, max);
	}

	/// <summary>
	/// MD5 as 32 lower-case hex digits, the form of the versions list.
	/// </summary>
	public static string md5(byte[] data)
	{
		return Hex(System.Security.Cryptography.MD5.Create().ComputeHash(data));
	}

	public static string md5file(string file)
	{
		using (FileStream fs = File.OpenRead(file))
		{
			return Hex(System.Security.Cryptography.MD5.Create().ComputeHash(fs));
		}
	}

	static string Hex(byte[] hash)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
