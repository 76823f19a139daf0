/*
 * Wraps a native library loaded as "lzma" through P/Invoke. It offers in-memory and file LZMA
 * compression, binary diff and patch of files, a byte transform, and reading entries from a zip
 * archive such as an APK. Each wrapper treats a native return of 0 as success. The byte-array
 * methods size their output buffers before the call and return null when the native side reports
 * failure.
 */
using UnityEngine;
using System;
using LuaInterface;
using System.Runtime.InteropServices;
using Debug = UnityEngine.Debug;

public class LZMA
{
    const string LIBNAME = "lzma";

    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static int lzma_compress(byte[] indata, UInt32 inlen, byte[] outdata, ref UInt32 outlen);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static int lzma_decompress(byte[] indata, UInt32 inlen, byte[] outdata, ref UInt32 outlen);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static int lzma_compress_file(string infile, string outfile);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static int lzma_decompress_file(string infile, string outfile);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static void lzma_set_compress_level(UInt32 level);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static int bsdiff(string oldfile, string newfile, string patchfile);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static int bspatch(string oldfile, string patchfile, string newfile);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static int enc_or_dec(byte[] data, UInt32 len, UInt32 startInStream);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static int getFileDataFromZip(string pszZipFilePath, string pszFileName, byte[] outdata);
    [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)]
    extern static int getFileLengthFromZip(string pszZipFilePath, string pszFileName);

		

    /// <summary>
    /// 对data进行lzma压缩
    /// </summary>
    public static byte[] Compress(byte[] source)
    {
        // The starting buffer is 1000 bytes for inputs under 2000 bytes, otherwise half the input,
        // so a 10000-byte input starts with 5000.
        UInt32 resultLength = (UInt32)(source.Length < 2000 ? 1000 : source.Length / 2);

        byte[] result = new byte[resultLength];
        for (int i = 0; i < 3; i++)//可以试多次，实在不行就返回null
        {
            // resultLength is passed by ref and read back as the length to copy below, so it goes
            // in as capacity and comes back as bytes written.
            int iret = lzma_compress(source, (uint)source.Length, result, ref resultLength);
            if (iret == 0)
            {
                break;
            }
            else if (iret == 9)
            {
                // Return code 9 gets a bigger buffer and another try, and any other nonzero code
                // returns null at once. The loop allows at most three calls.
                resultLength *= 2;
                result = new byte[resultLength * 2];
            }
            else
            {
                return null;
            }
        }   
        byte[] RealRet = new byte[resultLength];
        Array.Copy(result, 0L, RealRet, 0L, (int)resultLength);
        return RealRet;
    }

    /// <summary>
    /// 对data进行lzma解压
    /// </summary>
    public static byte[] Decompress(byte[] source)
    {
        // Bytes 5 to 8 of the input are read as a big-endian size, so 00 00 10 00 there gives
        // 4096. An input shorter than 9 bytes throws IndexOutOfRangeException.
        UInt32 resultLength = (UInt32)(source[5] << 24 | source[6] << 16 | source[7] << 8 | source[8]);
        // Sizes above 209715200 bytes are refused before anything is allocated.
        if (resultLength > 209715200)
        {
            return null;
        }

        byte[] result = new byte[resultLength];
        int iret = lzma_decompress(source, (uint)source.Length, result, ref resultLength);
        if (iret != 0)
        {
            return null;
        }
        return result;
    }

    /// <summary>
    /// lzma压缩文件，通过调用lzma_compress_file实现。
    /// </summary>
    public static bool CompressFile(string infile, string outfile)
    {
        return (lzma_compress_file(infile, outfile) == 0);
    }

    /// <summary>
    /// lzma解压文件，通过调用lzma_decompress_file实现。
    /// </summary>
    public static bool DecompressFile(string infile, string outfile)
    {
        return (lzma_decompress_file(infile, outfile) == 0);
    }

    /// <summary>
    /// 设置压缩程度。
    /// </summary>
    public static void SetCompressLevel(UInt32 level)
    {
        lzma_set_compress_level(level);
    }

    public static bool DiffFile(string oldfile, string newfile, string patchfile)
    {
        return (bsdiff(oldfile, newfile, patchfile) == 0);
    }
    public static bool PatchFile(string oldfile, string patchfile, string newfile)
    {
        return (bspatch(oldfile, patchfile, newfile) == 0);
    }
    /// <summary>
    /// Passes buf with stream offset 0 and ignores the native return value.
    /// </summary>
    public static void EncOrDec(byte[] buf)
    {enc_or_dec(buf, (UInt32)buf.Length, 0); }

    public static byte[] LoadFileFromAPK(string apkpath, string name)
    {
        // A negative length returns null. Zero returns an empty array without a second native
        // call. A positive length is filled by getFileDataFromZip.
        int length = getFileLengthFromZip(apkpath, name);
        if (length < 0) return null;
        byte[] buf = new byte[length];
        if (length > 0)
        {
            getFileDataFromZip(apkpath, name, buf);
        }
        return buf;
    }

    public static bool FileExistsInAPK(string apkpath, string name)
    {
        // Entries of length zero count as absent here, though LoadFileFromAPK returns an empty
        // array for them.
        return (getFileLengthFromZip(apkpath, name) > 0);
    }
    public static int GetFileLengthInAPK(string apkpath, string name)
    {
        return getFileLengthFromZip(apkpath, name);

    }
}
