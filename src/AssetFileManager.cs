using Developer.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AssetFileManager
{
    /// <summary>
    /// Set by LoadVersions when a versions.xml is found but no data loads from it; nothing here
    /// clears it.
    /// </summary>
    public static bool loadError = false;
    /// <summary>
    /// Maps each file path to its MD5 string from versions.xml. Each LoadVersions call rebuilds it,
    /// and the bundle loaders check it to decide which file name to use.
    /// </summary>
    public static Hashtable versionsTable;
    public static string builtinPath = GetPlatformPath();
    public static string downloadPath = GameConfig.cachePath + "/";
    /// <summary>
    /// Value of the store_update_time entry in versions.xml; null before any load, and empty after
    /// LoadVersions if that entry is absent.
    /// </summary>
    public static string storeUpdateTime = null;

    /// <summary>
    /// Running byte total for CheckGC, reset to zero each time it triggers a collection.
    /// </summary>
    private static int totalLoadBytes = 0;

    /// <summary>
    /// Adds a load size to the running total and forces a full collection once the total passes 30
    /// MB, then restarts from zero. For example, three 12 MB loads bring the total to 12, 24, then
    /// 36 MB, so only the third call collects.
    /// </summary>
    public static void CheckGC(int thisLen)
    {
        totalLoadBytes += thisLen;
        if (totalLoadBytes > 30 * 1024 * 1024)
        {
            totalLoadBytes = 0;
            GC.Collect();
        }
    }

    /// <summary>
    /// Recomputes both search paths from the current GameConfig values, replacing those captured
    /// when the class was first initialised.
    /// </summary>
    public static void InitPathInfo()
    {
        builtinPath = GetPlatformPath();
        downloadPath = GameConfig.cachePath + "/";
        Debuger.LogFormat("builtinPath={0}", builtinPath);
        Debuger.LogFormat("downloadPath={0}", downloadPath);
    }

    /// <summary>
    /// True for any name ending in .dat and for clientFiles.xml.
    /// </summary>
    public static bool IsZipFile(string name)
    {
        return name.EndsWith(".dat") || name == "clientFiles.xml";
    }

    /// <summary>
    /// Resolves a name to the first place it exists: a plain path in the download cache, then a jar
    /// URI for an entry inside the OBB, then the app's builtin folder. The builtin result is
    /// returned without checking that the file exists.
    /// </summary>
    public static string FindFile(string name)
    {
        string file = (downloadPath + name);
        if (File.Exists(file))
        {
            return file;
        }

        bool inObb = false;
        if (ObbDownloader.ObbReady)
        {
            inObb = LZMA.FileExistsInAPK(ObbDownloader.obbFilePath, name);
        }
        Debuger.Log(ObbDownloader.obbFilePath + "/" + name + ", inObb=" + inObb);
        if (inObb)
        {
            return ObbDownloader.obbFileUri + "!/" + name;
        }

        if (builtinPath.Contains("!"))
        {
            return ("jar:file://" + builtinPath + name);
        }

        return builtinPath + name;
    }

    /// <summary>
    /// Reads only from the download cache and returns null when the file is not there.
    /// </summary>
    public static byte[] LoadDownloadFile(string name)
    {
        string file = (downloadPath + name);
        if (File.Exists(file))
        {
            return File.ReadAllBytes(file);
        }
        return null;
    }

    static private string PathToURL(string path)
    {
        if (!path.Contains("://"))
        {
            if (File.Exists(path))
            {
                return ("file://" + path);
            }
            else
            {
                return ("jar:file://" + path);
            }
        }
        else
        {
            return path;
        }
    }

    /// <summary>
    /// Coroutine that loads a file through WWW and leaves its bytes in req.data, unpacked if they
    /// carry the PIPLZ header. req.data stays null when the request fails or returns no bytes, so
    /// callers start it with StartCoroutine and check req.data afterwards.
    /// </summary>
    public static IEnumerator LoadFileAsync(LoadFileRequest req)
    {
        string path = FindFile(req.name);
        Debug.Log("LoadFileAsync path=" + path + ", PathToURL=" + PathToURL(path));
        using (WWW loader = new WWW(PathToURL(path)))
        {
            yield return loader;

            if (loader.isDone)
            {
                if (loader.bytes != null && loader.bytes.Length > 0)
                {
                    req.data = loader.bytes;
                    if (IsPIPLZ(req.data))
                    {
                        req.data = LZMA.Decompress(req.data);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Blocking counterpart of LoadFileAsync: returns the file's bytes, unpacked if PIPLZ, or null
    /// when no source yields data.
    /// </summary>
    public static byte[] LoadFileSync(string name)
    {
        string path = FindFile(name);
        byte[] data = null;
        if (File.Exists(path))
        {
            data = File.ReadAllBytes(path);
        }
        else if (ObbDownloader.ObbReady)
        {
            // When the resolved path is not a plain file, this tries to read the name directly as
            // an entry of the OBB archive.
            data = LZMA.LoadFileFromAPK(ObbDownloader.obbFilePath, name);
        }
        if (data == null)
        {
            if (path.StartsWith("jar:file://"))
            {
                int excIdx = path.IndexOf("!");
                string apkPath = path.Substring("jar:file://".Length, excIdx - "jar:file://".Length);
                string inApkPath = path.Substring(excIdx + 2);
                Debug.Log("apkPath=" + apkPath + ",inApkPath=" + inApkPath);
                data = LZMA.LoadFileFromAPK(apkPath, inApkPath);
            }
            else if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
        }
        if (data != null && IsPIPLZ(data))
        {
            data = LZMA.Decompress(data);
        }
        return data;
    }

    /// <summary>
    /// Coroutine that rebuilds versionsTable and storeUpdateTime from versions.xml. If no
    /// versions.xml can be found, it leaves the table empty without flagging an error. If one is
    /// found but yields no data, it sets loadError.
    /// </summary>
    public static IEnumerator LoadVersions()
    {
        versionsTable = new Hashtable();
        storeUpdateTime = string.Empty;
        if (!IsFileExists(FindFile("versions.xml")))
        {
            yield break;
        }

        LoadFileRequest req = new LoadFileRequest("versions.xml");
        yield return GameMain.Instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));
        if (req.data == null)
        {
            loadError = true;
            yield break;
        }
        // Layout is a leading int that is skipped, an entry count, then that many pairs of UTF
        // strings (path, md5). Two reserved paths carry metadata instead of hashes and are kept
        // out of the table.
        MyBinaryReader ins = new MyBinaryReader(new MemoryStream(req.data));
        ins.readInt();
        int count = ins.readInt();
        string lastClientVersion = null;
        for (int i = 0; i < count; i++)
        {
            string path = ins.readUTF();
            string md5 = ins.readUTF();
            if (path == "store_update_time")
            {
                storeUpdateTime = md5;
            }
            else if (path == "last_client_version")
            {
                lastClientVersion = md5;
            }
            else
            {
                versionsTable[path] = md5;
            }
        }
        ins.Close();
        // This applies when the list in the download cache was written for a different client
        // version, or records none. In that case, every file not present in the cache takes its
        // hash from the packaged versions.xml, and the merged table is saved.
        if (File.Exists(downloadPath + "versions.xml"))
        {
            if (lastClientVersion == null || lastClientVersion != GameConfig.Version)
            {
                string originalVersionFile = builtinPath + "versions.xml";
                byte[] ivdata = null;
                // A '!' marks a path inside the APK, which File cannot open, so it is read through
                // WWW instead.
                if (originalVersionFile.Contains("!"))
                {
                    WWW loader = new WWW(PathToURL(originalVersionFile));
                    yield return loader;
                    if (loader.isDone)
                    {
                        if (loader.bytes != null && loader.bytes.Length > 0)
                        {
                            ivdata = loader.bytes;
                            if (IsPIPLZ(ivdata))
                            {
                                ivdata = LZMA.Decompress(ivdata);
                            }
                        }
                    }
                    loader.Dispose();
                }
                else
                {
                    ivdata = File.ReadAllBytes(originalVersionFile);
                }
                if (ivdata != null)
                {
                    ins = new MyBinaryReader(new MemoryStream(ivdata));
                    ins.readInt();
                    count = ins.readInt();
                    for (int i = 0; i < count; i++)
                    {
                        string path = ins.readUTF();
                        string md5 = ins.readUTF();
                        if (!File.Exists(downloadPath + path))
                        {
                            versionsTable[path] = md5;
                        }
                    }
                    ins.Close();
                    AssetBundleUpdator.SaveVersions();
                }
            }
        }
    }

    /// <summary>
    /// Loads a file by name and passes its bytes to pkgFile.Load; nothing happens if the load
    /// yields no data.
    /// </summary>
    protected static IEnumerator LoadPackageFile(string path, PackageFile pkgFile)
    {
        LoadFileRequest req = new LoadFileRequest(path);
        yield return GameMain.Instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));
        if (req.data != null)
        {
            pkgFile.Load(req.data);
        }
    }

    /// <summary>
    /// Checks a plain path with File.Exists. An archive URI is split at '!' into archive and entry,
    /// and LZMA is asked whether the entry exists.
    /// </summary>
    public static bool IsFileExists(string fullPath)
    {
        if (fullPath.StartsWith("jar:file://"))
        {
            int excIdx = fullPath.IndexOf("!");
            string apkPath = fullPath.Substring("jar:file://".Length, excIdx - "jar:file://".Length);
            string inApkPath = fullPath.Substring(excIdx + 2);
            return LZMA.FileExistsInAPK(apkPath, inApkPath);
        }
        return File.Exists(fullPath);
    }

    /// <summary>
    /// Returns the length in bytes of a plain file, or of an archive entry split the same way as in
    /// IsFileExists.
    /// </summary>
    public static int GetFileLength(string fullPath)
    {
        if (fullPath.StartsWith("jar:file://"))
        {
            int excIdx = fullPath.IndexOf("!");
            string apkPath = fullPath.Substring("jar:file://".Length, excIdx - "jar:file://".Length);
            string inApkPath = fullPath.Substring(excIdx + 2);
            return LZMA.GetFileLengthInAPK(apkPath, inApkPath);
        }
        else
        {
            return (int)new FileInfo(fullPath).Length;
        }
    }

    /// <summary>
    /// Recognises packed data by a length of at least 9 bytes and the ASCII prefix PIPLZ; bytes 5
    /// to 8 are the unpacked length that AsyncUtil.LZMADecompressAsync reads.
    /// </summary>
    public static bool IsPIPLZ(byte[] data)
    {
        return (data.Length >= 9 && data[0] == (byte)'P' && data[1] == (byte)'I' && data[2] == (byte)'P' && data[3] == (byte)'L' && data[4] == (byte)'Z');
    }

    /// <summary>
    /// Coroutine that puts the loaded bundle in ret[0] and a size in ret[1], so ret needs two
    /// slots; ret is left untouched if every attempt fails. It prefers a .unz file listed in
    /// versionsTable and falls back to .dat. When neither is listed, it downloads name.unz from the
    /// remote side.
    /// </summary>
    public static IEnumerator LoadSingleAssetBundle(string name, object[] ret)
    {
        string bundleFile = name + ".unz";
        if (!AssetFileManager.versionsTable.ContainsKey(bundleFile))
        {
            bundleFile = name + ".dat";
            if (!AssetFileManager.versionsTable.ContainsKey(bundleFile))
            {
                object[] outTmp = new object[1];
                yield return GameMain.Instance.StartCoroutine(AssetBundleUpdator.DownloadRemoteAssetBundle(name + ".unz", outTmp));
                if (outTmp[0] != null)
                {
                    byte[] fileData = (byte[])outTmp[0];
                    AssetBundleCreateRequest bundleReq = AssetBundle.LoadFromMemoryAsync(fileData);
                    yield return bundleReq;
                    if (bundleReq.isDone && bundleReq.assetBundle != null)
                    {
                        ret[0] = bundleReq.assetBundle;
                        ret[1] = fileData.Length;
                    }

                    // Drops the references to the downloaded bytes before calling CheckGC, so a
                    // triggered collection can reclaim them.
                    int size = fileData.Length;
                    outTmp[0] = null;
                    fileData = null;
                    AssetFileManager.CheckGC(size);
                }
                yield break;
            }
        }
        // Up to three attempts; each retry resolves the path again.
        for (int i = 0; i < 3; i++)
        {
            string fullPath = AssetFileManager.FindFile(bundleFile);
            // Entries inside an archive can't be opened by path, so their bytes are loaded and the
            // bundle is built from memory. In that case ret[1] is the positive byte count.
            if (fullPath.StartsWith("jar:file://"))
            {
                LoadFileRequest req = new LoadFileRequest(bundleFile);
                yield return GameMain.Instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));
                if (req.data == null)
                {
                    continue;
                }
                AssetBundleCreateRequest bundleReq = AssetBundle.LoadFromMemoryAsync(req.data);
                yield return bundleReq;
                if (bundleReq.isDone && bundleReq.assetBundle != null)
                {
                    ret[0] = bundleReq.assetBundle;
                    ret[1] = req.data.Length;

                    int size = req.data.Length;
                    req.data = null;
                    AssetFileManager.CheckGC(size);
                    break;
                }
            }
            else
            {
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(fullPath);
                yield return request;
                if (request.assetBundle)
                {
                    ret[0] = request.assetBundle;
                    int size = (int)new FileInfo(fullPath).Length;
                    // A negative size marks a bundle loaded straight from a file, and its
                    // magnitude is the file length.
                    ret[1] = -size;

                    AssetFileManager.CheckGC(size);
                    break;
                }
            }

        }
    }

    /// <summary>
    /// Blocking bundle load. On entry, a positive retSize permits loading directly from a file. On
    /// return, retSize is the negative file length for a direct load, the positive byte count for a
    /// load from memory, or 0 on failure. Returns null if the name is not listed in versionsTable
    /// or all three attempts fail.
    /// </summary>
    public static AssetBundle LoadSingleAssetBundleSync(string name, ref int retSize)
    {
        bool allowFromFile = (retSize > 0);
        retSize = 0;

        string bundleFile = name + ".unz";
        bool forOldClient = false;
        if (!AssetFileManager.versionsTable.ContainsKey(bundleFile))
        {
            bundleFile = name + ".dat";
            forOldClient = true;
            if (!AssetFileManager.versionsTable.ContainsKey(bundleFile))
            {
                return null;
            }
        }
        string fullPath = AssetFileManager.FindFile(bundleFile);

        // Direct file loading is used only for .unz entries that resolve to a plain path. .dat
        // entries and URIs go through LoadFileSync, which also unpacks PIPLZ data.
        if (allowFromFile && !forOldClient &&
            (!fullPath.StartsWith("jar:file://") && !fullPath.StartsWith("file://")))
        {
            AssetBundle bundle = null;
            for (int i = 0; i < 3; i++)
            {
                bundle = AssetBundle.LoadFromFile(fullPath);
                if (bundle != null)
                    break;
            }
            if (bundle == null)
            {
                return null;
            }
            retSize = -(int)new FileInfo(fullPath).Length;
            return bundle;
        }

        AssetBundle result = null;
        for (int i = 0; i < 3; i++)
        {
            byte[] data = AssetFileManager.LoadFileSync(bundleFile);
            if (data == null)
            {
                continue;
            }
            result = AssetBundle.LoadFromMemory(data);
            if (result == null)
            {
                data = null;
                continue;
            }
            retSize = data.Length;

            data = null;
            AssetFileManager.CheckGC(retSize);
            break;
        }
        return result;
    }

    /// <summary>
    /// C# runs static initialisers in textual order. So builtinPath's initialiser calls
    /// GetPlatformPath before this assignment runs, and this assignment then clears the cached
    /// value; the next call recomputes it.
    /// </summary>
    private static string _platformPath = null;

    /// <summary>
    /// Computes the builtin data folder for the running platform on first call and caches it.
    /// Android points inside the APK's assets with a '!' separator, iOS at the Raw folder, and
    /// Windows players at GameConfig.dataPath. The editors point at a FileServer folder, and any
    /// other platform at persistentDataPath.
    /// </summary>
    public static string GetPlatformPath()
    {
        if (_platformPath == null)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    _platformPath = Application.dataPath + "!/assets/";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    _platformPath = Application.dataPath + "/Raw/";
                    break;
                case RuntimePlatform.WindowsPlayer:
                    _platformPath = GameConfig.dataPath + "/";
                    break;
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    // Goes two levels above Assets into FileServer/<ProjName>, adds _downloader
                    // when ObbMode is on, then appends the platform name.
                    _platformPath = Application.dataPath + "/../../FileServer/" + GameConfig.ProjName + (GameConfig.ObbMode ? "_downloader/" : "/") + GameConfig.Platform + "/";
                    break;
                default:
                    _platformPath = Application.persistentDataPath + "/";
                    break;
            }
        }
        return _platformPath;
    }
}
