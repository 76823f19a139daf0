using System;

public static class ToolUA
{
	/// <summary>
	/// "\uXXXX" to its code point (the four hex digits after the two-character prefix).
	/// </summary>
	public static int StrToInt(string str)
	{
		return Convert.ToInt32(str.Substring(2, 4), 16);
	}
}
