/*
 * Manages the Android OBB file: where it lives, its download address and size from a server, a
 * Java-side downloader, and a completion marker. The calls depend on each other in order.
 * InitPathInfo sets obbName, the paths and ObbReady. CheckObb needs obbName to fetch obbFileURL
 * and fileSize. DoDownloadObbAsync needs obbFileURL to create the downloader, which the getters
 * then poll. finish marks completion. AssetFileManager reads ObbReady, obbFilePath and obbFileUri
 * to find files inside the OBB.
 */
using Developer.Platform;
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class ObbDownloader
{
    private static AndroidJavaObject jo;
    /// <summary>
    /// 0 before checking, 1 once CheckObb has the address and size, -2 if that request fails.
    /// </summary>
    public static int updateStatus = 0;
    /// <summary>
    /// Block size in bytes passed to the Java downloader.
    /// </summary>
    public static int blockSize = 512 * 1024;
    private static string obbFileURL;
    public static string obbFilePath;
    public static string obbFileUri;
    public static bool ObbReady = false;
    private static string obbName;
    private static int fileSize;

    public static void CheckObbAsync(string url, string projectName, string model)
    {
        GameMain.Instance.StartCoroutine(CheckObb(url, projectName, model));
    }

    public static void InitPathInfo()
    {
        // Returns early in local mode or when OBB mode is off, leaving the OBB name and paths
        // unset.
        if (GameConfig.LocalMode || !GameConfig.ObbMode)
        {
            return;
        }

        // The OBB name combines the firmware version and the platform, and the file sits under
        // Android/obb on shared storage.
        obbName = "lop_" + GameConfig.FirmwareVersion + "_" + GameConfig.Platform + ".obb";
        obbFilePath = LuaHelper.getStorgePath() + "/Android/obb/" + obbName;

        // The obb.done marker written by finish shows a previous download completed.
        if (File.Exists(GameConfig.cachePath + "/obb.done"))
        {
            ObbReady = true;
        }

        // AssetFileManager appends !/<name> to this URI to address entries inside the OBB.
        obbFileUri = "jar:file://" + obbFilePath;

        if (File.Exists(GameConfig.cachePath + "/obb.done"))
        {
            ObbReady = true;
        }
    }

    /// <summary>
    /// Coroutine that asks the server's filelength endpoint for the OBB's download address and
    /// size; it does nothing when ObbReady is already set.
    /// </summary>
    public static IEnumerator CheckObb(string url, string projectName, string model)
    {
        if (ObbReady)
        {
            yield break;
        }
        string lengthUrl = url + "/filelength?project=" + WWW.EscapeURL(projectName) + "&model=" + WWW.EscapeURL(model) + "&filepath=" + WWW.EscapeURL(obbName) +
                "&version=" + WWW.EscapeURL(GameConfig.Version);
        WWW lengthReq = new WWW(lengthUrl);

        yield return lengthReq;

        if (!string.IsNullOrEmpty(lengthReq.error))
        {
            Debuger.LogError("Get obb file failed: " + lengthReq.error);
            updateStatus = -2;
            yield break;
        }
        if (!lengthReq.isDone)
        {
            Debuger.LogError("Get obb file failed: unknown error");
            updateStatus = -2;
            yield break;
        }

        // Expects the response text to be the download address, a newline, then the size in bytes.
        string retTxt = lengthReq.text;
        int pos = retTxt.IndexOf('\n');
        obbFileURL = retTxt.Substring(0, pos);
        fileSize = int.Parse(retTxt.Substring(pos + 1));

        updateStatus = 1;
    }

    /// <summary>
    /// Replaces any previous Java downloader with a new one that fetches obbFileURL into
    /// obbFilePath. Exceptions are logged, not rethrown.
    /// </summary>
    public static void DoDownloadObbAsync()
    {
        try
        {
            AndroidJavaClass cls = new AndroidJavaClass("FileDownloader");

            if (jo != null)
            {
                jo.Dispose();
                jo = null;
            }
            jo = cls.CallStatic<AndroidJavaObject>("CreateFileDownloader", obbFileURL, obbFilePath,
                5, blockSize);
        }
        catch (Exception e)
        {
            Debuger.LogError("DoDownloadObbAsync: " + e);
        }
    }

    /// <summary>
    /// This getter and those below return -1, null or 0 when there is no downloader or the Java
    /// call throws, logging the problem either way.
    /// </summary>
    public static int getState()
    {
        int res = -1;
        try
        {
            if (jo != null)
            {
                res = jo.Call<int>("getState");
            }
            else
            {
                Debuger.LogError("getState()jo == null");
            }
        }
        catch (Exception e)
        {
            Debuger.LogError(e);
        }
        return res;
    }

    public static string getErrorMessage()
    {
        string msg = null;
        try
        {
            if (jo != null)
            {
                msg = jo.Call<string>("getErrorMessage");
            }
            else
            {
                Debuger.LogError("getErrorMessage()jo == null");
            }
        }
        catch (Exception e)
        {
            Debuger.LogError(e);
        }
        return msg;
    }

    public static int getFileSize()
    {
        return fileSize;
    }

    public static double getProgress()
    {
        double res = 0;
        try
        {
            if (jo != null)
            {
                res = jo.Call<double>("getProgress");
            }
            else
            {
                Debuger.LogError("getProgress()jo == null");
            }
        }
        catch (Exception e)
        {
            Debuger.LogError(e);
        }
        return res;
    }

    public static int getDownloadedSize()
    {
        int res = 0;
        try
        {
            if (jo != null)
            {
                res = jo.Call<int>("getDownloadedSize");
            }
            else
            {
                Debuger.LogError("getDownloadedSize()jo == null");
            }
        }
        catch (Exception e)
        {
            Debuger.LogError(e);
        }
        return res;
    }

    public static void cancel()
    {
        try
        {
            if (jo != null)
            {
                jo.Call("cancel");
            }
            else
            {
                Debuger.LogError("cancel()jo == null");
            }
        }
        catch (Exception e)
        {
            Debuger.LogError(e);
        }
    }

    /// <summary>
    /// Writes the empty obb.done marker that InitPathInfo checks on later runs, and sets ObbReady
    /// so FindFile starts looking inside the OBB. It then releases the Java downloader.
    /// </summary>
    public static void finish()
    {
        // mark as finished
        File.WriteAllBytes(GameConfig.cachePath + "/obb.done", new byte[] { });
        File.Delete(GameConfig.cachePath + "/luaversion");
        ObbReady = true;
        try
        {
            if (jo != null)
            {
                jo.Dispose();
                jo = null;
            }
        }
        catch (Exception e)
        {
            Debuger.LogError(e);
        }
    }
}
