/*
 * Wraps a native emoji library loaded as "ulua" that converts emoji in text between system and
 * engine forms, strips system emoji, and finds an emoji's index for one UTF-16 unit. Each string
 * call passes the text to native code as UTF-16. The native code writes a zero-terminated UTF-16
 * result into one static buffer, which fromCString then decodes. Because every conversion shares
 * that buffer, each result is decoded into a new string before the next call overwrites it.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Text;

public class EmojiUtil {

	private const string LIBNAME = "ulua";

	[DllImport(LIBNAME, EntryPoint = "emoji_system_to_engine", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
	private static extern void emoji_system_to_engine(string source, byte[] outBuffer);

	[DllImport(LIBNAME, EntryPoint = "emoji_engine_to_system", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
	private static extern void emoji_engine_to_system(string source, int ios7Format, byte[] outBuffer);

	[DllImport(LIBNAME, EntryPoint = "emoji_get_index", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
	private static extern int emoji_get_index(ushort ch);

	[DllImport(LIBNAME, EntryPoint = "emoji_count", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
	private static extern int emoji_count();

	[DllImport(LIBNAME, EntryPoint = "emoji_remove_system", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
	private static extern void emoji_remove_system(string source, byte[] outBuffer);

    public EmojiUtil () {
    }

	/// <summary>
	/// Evaluated once when the class is first used, so that first use already calls into the native
	/// library.
	/// </summary>
	public static int EmoCount = emoji_count();

    /// <summary>
    /// 2048 bytes hold at most 1024 UTF-16 units, the terminating zero unit included.
    /// </summary>
    private static byte[] convertBuffer = new byte[2048];

	public static string GameToSystem(string source) {
		// iOS 7 or later passes flag 1 to the native conversion, selecting its alternate output.
		return EngineToSystem(source,NGUITools.iosVersion()>= 7f);
	}

    private static string fromCString(byte[] buffer)
    {
        // Scans two bytes at a time for a zero UTF-16 unit; e.g. bytes 41 00 00 00 stop at i = 2
        // and decode to "A".
        int i = 0;
        for (; buffer[i] != 0 || buffer[i + 1] != 0; i += 2) {
        }
 		
		return Encoding.Unicode.GetString(buffer, 0, i);
    }

	public static string removeSystemEmojis(string source) {
		if(string.IsNullOrEmpty(source)){ return source;}

		emoji_remove_system(source, convertBuffer);
		return fromCString(convertBuffer);
	}

	public static string SystemToGame(string source) {
		if(string.IsNullOrEmpty(source)){ return source;}


		return SystemToEngine(source);
	}

	// 这里功能是将安卓，windows原始文件中的emoji编号转换成引擎用的emoji表情
	public static string SystemToEngine(string source) {
		if(string.IsNullOrEmpty(source)){return source;} 

		emoji_system_to_engine(source, convertBuffer);

		return fromCString(convertBuffer);
	}

	// 这里功能是将引擎用的emoji表情转换成系统的emoji编号
	public static string EngineToSystem(string source, bool ios7orhigher) {
		// Null or empty input is returned as is, and the shared buffer is left untouched.
		if (string.IsNullOrEmpty(source)) {
			return source;
		}

		emoji_engine_to_system(source, ios7orhigher ? 1 : 0, convertBuffer);
		return fromCString(convertBuffer);
	}

	//获取emoji的序号
	public static int GetEmojiIndex(ushort ch)
	{
		return emoji_get_index(ch);
	}
}
