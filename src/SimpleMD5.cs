public static class SimpleMD5
{
	/// <summary>
	/// Same form as Util.md5, since both are compared with the server's versions.
	/// </summary>
	public static string md5(byte[] data)
	{
		return Util.md5(data);
	}
}
