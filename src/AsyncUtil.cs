/*
 * Runs LZMA decompression and file saving in a native library without blocking the main thread,
 * each wrapped in a coroutine. Both follow the same request lifecycle: start the operation to get
 * an integer key, poll its check function once per frame until it returns 1, read the result code,
 * then free the request. Results come back through a caller-supplied array, because a coroutine
 * cannot return a value.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

public class AsyncUtil
{
    private const string LIBNAME = "ulua";

    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lzma_decompress_async", CharSet = CharSet.Ansi)]
    private static extern int lzma_decompress_async(byte[] indata, uint inlen, byte[] outdata, uint outlen);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lzma_decompress_check_finished", CharSet = CharSet.Ansi)]
    private static extern int lzma_decompress_check_finished(int reqKey);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lzma_decompress_get_result", CharSet = CharSet.Ansi)]
    private static extern int lzma_decompress_get_result(int reqKey);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lzma_decompress_free_request", CharSet = CharSet.Ansi)]
    private static extern void lzma_decompress_free_request(int reqKey);

    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "save_file_async", CharSet = CharSet.Ansi)]
    private static extern int save_file_async(string path, byte[] data, uint len);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "save_file_check_finished", CharSet = CharSet.Ansi)]
    private static extern int save_file_check_finished(int reqKey);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "save_file_get_result", CharSet = CharSet.Ansi)]
    private static extern int save_file_get_result(int reqKey);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "save_file_free_request", CharSet = CharSet.Ansi)]
    private static extern void save_file_free_request(int reqKey);

    /// <summary>
    /// Coroutine that unpacks PIPLZ data, which must be at least 9 bytes long. On success result[0]
    /// holds the unpacked bytes; on failure or an oversized length it is left unchanged.
    /// </summary>
    public static IEnumerator LZMADecompressAsync(byte[] data, object[] result)
    {

        // Bytes 5 to 8 give the unpacked length, most significant byte first; for example, 00 01
        // 00 00 yields 65536.
        UInt32 rawLen = ((UInt32)data[5] << 24 | (UInt32)data[6] << 16 | (UInt32)data[7] << 8 | (UInt32)data[8]);
        // Gives up on lengths over 200 MB before allocating the output buffer.
        if (rawLen > 200 * 1024 * 1024)
        {
            yield break;
        }
        byte[] unzdata = new byte[rawLen];
        int reqKey = AsyncUtil.lzma_decompress_async(data, (uint)data.Length, unzdata, (uint)unzdata.Length);
        while (AsyncUtil.lzma_decompress_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int decResult = AsyncUtil.lzma_decompress_get_result(reqKey);
        // Frees the native request only after its result has been read; the key is not used again.
        AsyncUtil.lzma_decompress_free_request(reqKey);
        if (decResult == 0)
        {
            result[0] = unzdata;
        }
    }

    /// <summary>
    /// Coroutine that writes data to path natively; result[0] becomes true only when the native
    /// result code is 0.
    /// </summary>
    public static IEnumerator SaveFileAsync(string path, byte[] data, bool[] result)
    {
        int reqKey = AsyncUtil.save_file_async(path, data, (uint)data.Length);
        while (AsyncUtil.save_file_check_finished(reqKey) != 1)
        {
            yield return null;
        }
        int saveResult = AsyncUtil.save_file_get_result(reqKey);
        AsyncUtil.save_file_free_request(reqKey);
        result[0] = saveResult == 0;
    }

}
