/*
 * Loads Unity asset bundles for the game, with reference counting and a delayed-unload queue, and
 * falls back to the Resources folder in local mode. Init is started by InitAsync after clearAll.
 * It builds the name and dependency tables from clientFiles.xml, or from the filelist text in
 * local mode, then loads the versions, extracts the Lua scripts, loads the resident and font
 * bundles, and finally sets ready. LoadAssetBundle and LoadAssetBundleSync load a bundle's
 * dependencies and then the bundle, adding one reference to each. UnloadAssetBundle removes those
 * references, and a slot whose count falls to zero moves to unloadQueue. From there gc evicts it
 * by age and by a memory budget, unless RecoverAssetBundleFromTrash revives it first. All state is
 * static and shared by every caller: the loaded and queued slots, the openFiles and unloadFiles
 * counters, and fileMap, which maps asset names to bundle names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LuaInterface;

/// <summary>
/// Every member is static, so one set of tables and counters serves the whole process, and every
/// coroutine runs on GameMain.Instance.
/// </summary>
public class AssetBundleManager
{
    /// <summary>
    /// 强制使用同步资源加载，用于排查协程类型的问题
    /// </summary>
    public static bool forceSyncLoad = false;

    // 就绪标志
    public static bool ready = false;

    // 加载失败
    public static bool loadError = false;

    // assetbundle依赖关系   string ==> string[]
    static Hashtable dependsTable = null;

    // 使用纹理缓存的列表    string ==  string
    static Hashtable useTextureCacheBundles = null;

    // 使用字体缓存的列表    string == string
    static Hashtable useFontCacheBundles = null;

    // 使用位图字体缓存的列表    string == string
    static Hashtable useBmFontCacheBundles = null;

    // 需要缓存的材质依赖表   matName ==> (prop1, tex1, prop2, tex2 ...)
    static Hashtable materialDepends = null;

    // 字体资源名 ==> 字体数据   string == string
    static Hashtable fontMapping = null;

    // 位图字体资源名 ==> 字体数据   string ==> string[2]
    static Hashtable bmFontMapping = null;

    // 位图字体资源名对应的bundle  string => string[]
    static Hashtable bmFontDepends = null;

    // 需要常驻内存的bundle        string ==> string
    static Hashtable keepBundles = null;

    // 资源文件读取器
    public static AsyncOperation asyncOpt = null;

    // lua脚本存储目录
    private static string luaPath = GameConfig.GetLuaPath();

    // 内存管理相关

    // asset bundle slots.
    class AssetBundleSlot
    {
        public string name;
        public AssetBundle bundle;
        /// <summary>
        /// Set to Time.time when the slot enters unloadQueue; gc unloads a queued slot once more
        /// than 60 seconds have passed since then.
        /// </summary>
        public float unloadTime;
        /// <summary>
        /// Always stored as a positive size; the loader reports a negative size to mark a
        /// file-backed bundle, and gc sums these sizes against its memory budget.
        /// </summary>
        public int bundleSize;
        /// <summary>
        /// True when the loader reported a negative size; such a slot counts once in openFiles, and
        /// also in unloadFiles while it sits in unloadQueue.
        /// </summary>
        public bool createFromFile;
        /// <summary>
        /// Raised by one for each LoadAssetBundle of this bundle, whether direct or as a
        /// dependency; when AddRef takes it to zero or below, the slot moves to unloadQueue.
        /// </summary>
        public int refCount;
    }

    // loaded AssetBundles
    // loadedAssetBundles[bundleName] <== AssetBundleSlot
    private static Dictionary<string, AssetBundleSlot> loadedAssetBundles = new Dictionary<string, AssetBundleSlot>();

    // 正在加载中的bundle
    private static Hashtable loadingAssetBundles = new Hashtable();

    // 当前系统已打开的文件数量
    private static int openFiles = 0;

    // 等待卸载的bundle队列
    private static List<AssetBundleSlot> unloadQueue = new List<AssetBundleSlot>();

    // 等待卸载的bundle队列中占用文件描述符的数量
    private static int unloadFiles = 0;

    // bundleName和fileName的映射关系，如果绑定资源默认是bundleName
    private static Hashtable fileMap = new Hashtable();

    // 本地资源字典
    public static Hashtable localResources = new Hashtable();

    // 异步加载游戏对象字典，预加载完成后会将对象缓存起来
    // string为AssetBundle名称，协程执行完成后会赋GameObject
    private static Hashtable preloadingGameObjects = new Hashtable();

    // 异步加载游戏对象字典
    private static Hashtable preloadedGameObjects = new Hashtable();

    // 是否正在加载场景
    public static bool loadingScene = false;

    private static int validMem = 0;		// 剩余内存
    /// <summary>
    /// Read from LuaHelper in Init; gc compares it with 1000, 1500 and 2000 to pick its cache
    /// budget, and a value of 0 keeps the 30 MB default.
    /// </summary>
    private static int totalMem = 0;            // 总内存

    /// 初始化接口
    public static void InitAsync()
    {
        // clearAll runs first so that bundles and counters from an earlier initialisation are
        // released before the tables are rebuilt.
        clearAll();
        GameMain.Instance.StartCoroutine(Init());
    }

    public static void clearAll()
    {
        // Unload(false) frees the bundle but leaves objects already loaded from it alive; only
        // file-backed slots give back an openFiles count.
        foreach(string key in loadedAssetBundles.Keys)
        {
            AssetBundleSlot slot = loadedAssetBundles[key];
            if (slot.bundle != null)
            {
                Debuger.LogLoader("InitAsync unload ab " + key);
                slot.bundle.Unload(false);
                if (slot.createFromFile)
                {
                    openFiles -= 1;
                }
            }
        }
        loadedAssetBundles.Clear();
        // A queued file-backed slot was counted in both openFiles and unloadFiles, so both
        // counters drop for it.
        for (int i = 0; i < unloadQueue.Count; ++i)
        {
            string bundleName = unloadQueue[i].name;
            if (unloadQueue[i].bundle != null)
            {
                unloadQueue[i].bundle.Unload(false);
            }
            if (unloadQueue[i].createFromFile)
            {
                openFiles -= 1;
                unloadFiles -= 1;
            }
            Debuger.LogLoader("InitAsync Unload " + bundleName);
        }
        unloadQueue.Clear();
        // Runs after the bundle unloads so that assets freed by them can be reclaimed.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    // 初始化
    public static IEnumerator Init()
    {
        validMem = LuaHelper.getAvailMemory();
        totalMem = LuaHelper.getTotalMemory();
        // Both flags are reset so a repeated Init reports only its own result; ready stays false
        // until the very end.
        ready = false;
        loadError = false;

        // 检查文件是否需要转移到data.unity3d或download
        AssetFileManager.InitPathInfo();

        if (GameConfig.LocalMode)
        {
            //加载本地资源
            TextAsset fileListTxt = (TextAsset)Resources.Load("filelist");
            // The filelist holds pairs of lines, a file name and then a resource path; reading
            // stops at the first empty line of either kind.
            StringReader sr = new StringReader(fileListTxt.text);
            localResources.Clear();
            while (true)
            {
                string fileName = sr.ReadLine();
                if (string.IsNullOrEmpty(fileName))
                {
                    break;
                }

                string fileUrl = sr.ReadLine();
                if (string.IsNullOrEmpty(fileUrl))
                {
                    break;
                }

                // The extension is dropped from the key, so "Hero.unity3d" is stored under "Hero".
                string shortName = fileName.Substring(0, fileName.LastIndexOf('.'));
                // fileMap keeps the path with its extension, while localResources below gets the
                // path without one, because Resources.Load takes extension-less paths;
                // "UI/Hero.prefab" is stored as "UI/Hero".
                fileMap[shortName] = fileUrl;
                // A clash is only logged; the later entry still overwrites the earlier one in
                // localResources below.
                if (localResources.ContainsKey(shortName) && fileUrl.EndsWith(".prefab"))
                {
                    // atlas外部文件与资源名冲突没关系
                    Debuger.LogError("Fatal Error: duplicate resource name '" + fileName + "' Exist file=" + localResources[shortName]);
                }
                // Atlas_ entries reach localResources only when their path is a prefab; their
                // other files are recorded in fileMap alone.
                if (fileName.StartsWith("Atlas_"))
                {
                    // Atlas_Main/ItemIcon/144draft.unity3d此类文件是附带的，
                    // 外部加载和打包加载方式不一样
                    // Atlas_还有一个原因是打AB文件时已经把prefab文件做为一个独立对象了，否则不需要区分
                    if (fileUrl.EndsWith(".prefab"))
                    {
                        fileUrl = fileUrl.Substring(0, fileUrl.LastIndexOf('.'));
                        localResources[shortName] = fileUrl;
                    }
                    
                }
                else
                {
                    fileUrl = fileUrl.Substring(0, fileUrl.LastIndexOf('.'));
                    localResources[shortName] = fileUrl;
                }
            }

        }
        else
        {
            //加载asset bundle信息
            yield return GameMain.Instance.StartCoroutine(LoadDepends());
            // Stops before ready is set, so ready stays false and loadError tells callers why.
            if (loadError)
            {
                yield break;
            }



            // 加载文件列表
            yield return GameMain.Instance.StartCoroutine(AssetFileManager.LoadVersions());
            // Same early stop for a failed version list; here the error flag lives on
            // AssetFileManager.
            if (AssetFileManager.loadError)
            {
                yield break;
            }
            // 加载lua脚本
            yield return GameMain.Instance.StartCoroutine(ExtractLuaScripts());

            // 加载常驻内存的bundle
            foreach (string keepBundle in keepBundles.Keys)
            {
                yield return GameMain.Instance.StartCoroutine(LoadSingleAssetBundle(keepBundle));
            }
            // 加载字体
            foreach (string fontBundle in fontMapping.Values)
            {
                yield return GameMain.Instance.StartCoroutine(LoadSingleAssetBundle(fontBundle));
            }
        }

        // 就绪!!!
        ready = true;
    }

    /// <summary>
    /// 获取不含www前缀的路径
    ///     Lua/ 
    /// </summary>
    public static string GetLuaPath()
    {
        return luaPath;
    }

    // 加载依赖关系
    protected static IEnumerator LoadDepends()
    {
        // Every call starts from fresh tables, so a reload from OnFileUpdated replaces the old
        // dependency data; fileMap is not reset and only gains or overwrites entries.
        dependsTable = new Hashtable();
        useTextureCacheBundles = new Hashtable();
        useFontCacheBundles = new Hashtable();
        useBmFontCacheBundles = new Hashtable();
        materialDepends = new Hashtable();
        fontMapping = new Hashtable();
        bmFontMapping = new Hashtable();
        keepBundles = new Hashtable();

        string path = AssetFileManager.FindFile("versions.xml");

        // With no versions.xml the tables stay empty and loadError stays false, so Init still goes
        // on.
        if (!AssetFileManager.IsFileExists(path))
        {
            //当version文件都没有的时候，选择不更新            
            yield break;
        }
        else
        {

            LoadFileRequest req = new LoadFileRequest("clientFiles.xml");
            yield return GameMain.Instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));
            if (req.data == null)
            {
                loadError = true;
                Debuger.LogError("LoadFile failed:clientFiles.xml");
            }
            else
            {

                // The layout is read strictly in order: an int version, an int module count, and
                // for each module a bundle block, a material block, a font block, a bitmap-font
                // block and a keep block; any change to the writer must keep this order.
                MyBinaryReader ins = new MyBinaryReader(new MemoryStream(req.data));

                int version = ins.readInt();
                int moduleCount = ins.readInt();

                for (int i = 0; i < moduleCount; ++i)
                {
                    int bundleCount = ins.readInt();
                    for (int j = 0; j < bundleCount; ++j)
                    {
                        string abName = ins.readUTF();
                        // The lookup key drops the first folder, so "Pub/Hero" is keyed as "Hero";
                        // a name without '/' gives IndexOf -1 and is kept whole.
                        string objName = abName.Substring(abName.IndexOf("/") + 1);//去除Pub Map  Font Material等文件夹
                        fileMap[objName] = abName;

                        int dependCount = ins.readInt();
                        string[] depends = new string[dependCount];
                        for (int k = 0; k < dependCount; ++k)
                        {
                            //去除Pub Maps  Font  Material等文件夹
                            string depAbName = ins.readUTF();
                            // The depends array keeps full bundle names, and fileMap also gets the
                            // short-name mapping for each dependency.
                            depends[k] = depAbName;
                            depAbName = depAbName.Substring(depAbName.IndexOf("/") + 1);
                            fileMap[depAbName] = depends[k];
                        }

                        // Hashtable.Add throws if the same bundle name appears twice across
                        // modules.
                        dependsTable.Add(abName, depends);

                        // Three flag bytes follow each bundle, in this order: texture cache,
                        // dynamic font cache, bitmap font cache; a value of 1 enables that cache.
                        if (ins.readByte() == 1)
                        {
                            useTextureCacheBundles.Add(abName, abName);
                        }
                        if (ins.readByte() == 1)
                        {
                            useFontCacheBundles.Add(abName, abName);
                        }
                        if (ins.readByte() == 1)
                        {
                            useBmFontCacheBundles.Add(abName, abName);
                        }

                    }

                    int matrefCount = ins.readInt();
                    for (int k = 0; k < matrefCount; ++k)
                    {
                        string matName = ins.readUTF();
                        // Materials resolve to a bundle named "Pub/dp_" plus the material name.
                        fileMap[matName] = "Pub/dp_" + matName;

                        // The count is a single byte and is followed by property and texture name
                        // pairs, so 3 pairs fill a 6-slot array as prop, tex, prop, tex, prop,
                        // tex.
                        int paramCount = ins.readByte();
                        string[] _params = new string[paramCount * 2];
                        for (int kk = 0; kk < paramCount; ++kk)
                        {
                            _params[kk * 2] = ins.readUTF();
                            _params[kk * 2 + 1] = ins.readUTF();
                        }

                        materialDepends.Add(matName, _params);
                    }

                    int fontrefCount = ins.readInt();
                    for (int k = 0; k < fontrefCount; ++k)
                    {
                        string fontName = ins.readUTF();
                        string fontURL = ins.readUTF();
                        fileMap[fontName] = fontName;//没有处理过

                        fontMapping.Add(fontName, fontURL);
                    }

                    int bmFontrefCount = ins.readInt();
                    for (int k = 0; k < bmFontrefCount; ++k)
                    {
                        string bmFontName = ins.readUTF();
                        string bmFontURL = ins.readUTF();
                        string bmFontAtlas = ins.readUTF();
                        // Unlike plain fonts, the bitmap-font key maps to its bundle path and not
                        // to itself.
                        fileMap[bmFontName] = bmFontURL;	//处理过了 依赖关系直接使用处理过的名称

                        bmFontMapping.Add(bmFontName, new string[] { bmFontURL, bmFontAtlas });
                    }

                    int keepCount = ins.readInt();
                    for(int k = 0; k < keepCount; ++k)
                    {
                        string keepName = ins.readUTF();
                        string key = keepName.Substring(keepName.IndexOf("/") + 1);
                        fileMap[key] = keepName;
                        // Only this table guards against duplicates; a keep name that repeats
                        // across modules is added once.
                        if (!keepBundles.ContainsKey(keepName))
                        {
                            keepBundles.Add(keepName, keepName);
                        }
                    }
                }
                ins.Close();

            }
        }
    }

    public static IEnumerator ExtractLuaScriptsImpl()
    {
        // In local mode scripts are not packaged, so there is nothing to extract.
        if (GameConfig.LocalMode)
        {
            yield break;
        }

        LoadFileRequest req = new LoadFileRequest("Lua/luascripts.dat");
        yield return GameMain.Instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));
        if (req.data == null)
        {
            loadError = true;
            Debuger.LogError("ExtractLuaScriptsImpl Error");
            yield break;
        }

        PackageFile pkgFile = new PackageFile();
        pkgFile.Load(req.data);

        // The whole folder is deleted first so that no scripts from an older package remain beside
        // the new ones.
        if (Directory.Exists(luaPath))
        {
            Directory.Delete(luaPath, true);
        }
        Directory.CreateDirectory(luaPath);
        Debuger.LogFormat("luaPath={0}",luaPath);

        // 解压文件包
        for (int i = 0; i < pkgFile.GetFileCount(); i++)
        {
            PackageFileItem item = pkgFile.GetFile(i);
            string fullPath = Path.Combine(luaPath, item.name);
            // Any entry whose resolved path falls outside luaPath, such as "../x.lua", is logged
            // and skipped.
            if (!IsPathInsideFolder(luaPath, fullPath))
            {
                Debuger.LogError("ExtractLuaScriptsImpl skip invalid entry: " + item.name);
                continue;
            }
            // Names with '/' need their parent folders created before writing; the folder is cut
            // at the last '/' of the combined path.
            if (item.name.Contains("/"))
            {
                string par = fullPath.Substring(0, fullPath.LastIndexOf('/'));
                Directory.CreateDirectory(par);
            }
            File.WriteAllBytes(fullPath, item.data);
        }
    }

    private static bool IsPathInsideFolder(string baseDir, string path)
    {
        string baseFull = Path.GetFullPath(baseDir);
        // The trailing separator stops a sibling such as "LuaOld/x" from matching a base of "Lua"
        // by prefix alone.
        if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            baseFull += Path.DirectorySeparatorChar;
        }
        string target = Path.GetFullPath(path);
        // The comparison is ordinal, so it is case-sensitive.
        return target.StartsWith(baseFull, System.StringComparison.Ordinal);
    }

    protected static IEnumerator ExtractLuaScripts()
    {
        string pkgVersion = null;
        byte[] luaVersionData = null;
        bool needUnzip = false;

        // An exception here is only logged; needUnzip keeps whatever it held at that moment, which
        // is false if the error came before it was set.
        try
        {
            pkgVersion = (string)AssetFileManager.versionsTable["Lua/luascripts.dat"];
            luaVersionData = AssetFileManager.LoadDownloadFile("luaversion");
            if (luaVersionData == null)
            {
                needUnzip = true;
            }
            else
            {
                string luaVersion = System.Text.Encoding.ASCII.GetString(luaVersionData);
                // The stored "luaversion" text is compared with the package's entry in the
                // versions table; any difference forces extraction.
                needUnzip = (luaVersion != pkgVersion);
            }
        }
        catch (System.Exception e)
        {
            Debuger.LogError(e);
        }

        if (needUnzip)
        {
            // 文件不存在或过期
            yield return GameMain.Instance.StartCoroutine(ExtractLuaScriptsImpl());

            // The version file is written only after extraction, so an interrupted extraction or
            // one that hit a load error is retried on the next start.
            if (loadError)
            {
                yield break;
            }
            // The new version is written only after a successful extraction.
            luaVersionData = System.Text.Encoding.ASCII.GetBytes(pkgVersion);
            File.WriteAllBytes(AssetFileManager.downloadPath + "luaversion", luaVersionData);
        }
    }

    // 尝试从垃圾箱中回收AssetBundle
    protected static bool RecoverAssetBundleFromTrash(string name)
    {
        // Linear search; only a queued slot that still holds a bundle can be revived, and it keeps
        // its old refCount, which the caller's AddRef then raises.
        for (int i = 0; i < unloadQueue.Count; ++i)
        {
            if (unloadQueue[i].name == name && unloadQueue[i].bundle != null)
            {
                // found
                loadedAssetBundles[name] = unloadQueue[i];
                if (unloadQueue[i].createFromFile)
                {
                    // The file stays open, so openFiles is unchanged; only the queued-file count
                    // drops.
                    unloadFiles -= 1;
                }
                unloadQueue.RemoveAt(i);
                Debuger.LogLoader("Recover onload queue:" + name);
                return true;
            }
        }
        return false;
    }

    protected static IEnumerator LoadSingleAssetBundle(string name)
    {
        // Revival happens before the coroutine yields, so a queued bundle is back in
        // loadedAssetBundles on the same frame it is requested.
        if (RecoverAssetBundleFromTrash(name))
        {
            yield break;
        }

        // If another coroutine is already loading this name, this one polls each frame until that
        // load finishes, instead of loading it twice.
        while (loadingAssetBundles.ContainsKey(name))
        {
            yield return null;
        }

        if (loadedAssetBundles.ContainsKey(name))
        {
            yield break;
        }

        //加载文件
        Debuger.LogFormat("Load {0} ...", name);
        // Marks the name as in flight for the wait above and for the concurrency limit in
        // LoadAssetBundle.
        loadingAssetBundles.Add(name, name);
        object[] loadInfo = new object[2];
        // loadInfo[0] receives the bundle and loadInfo[1] its size, where a negative size means
        // the bundle was opened from a file.
        yield return GameMain.Instance.StartCoroutine(AssetFileManager.LoadSingleAssetBundle(name, loadInfo));
        if (loadInfo[0] == null)
        {
            // On failure a slot with a null bundle is stored, unless the name was registered
            // meanwhile, so that waiting loops in LoadAssetBundle see the name as done; AddRef
            // later drops such slots so that a later request retries.
            if (!loadedAssetBundles.ContainsKey(name) && !RecoverAssetBundleFromTrash(name))
            {
                Debuger.LogError("Load " + name + " failed");
                AssetBundleSlot newSlot = new AssetBundleSlot();
                newSlot.name = name;
                newSlot.bundle = null;
                newSlot.unloadTime = 0f;
                newSlot.bundleSize = 0;
                newSlot.createFromFile = false;
                newSlot.refCount = 0;
                loadedAssetBundles[name] = newSlot;
            }
        }
        else
        {
            AssetBundleSlot newSlot = new AssetBundleSlot();
            newSlot.name = name;
            newSlot.bundle = (AssetBundle)loadInfo[0];
            newSlot.unloadTime = 0f;
            newSlot.bundleSize = (int)loadInfo[1];
            // A reported size of -2048 becomes 2048 with createFromFile true, and the bundle then
            // counts in openFiles.
            if (newSlot.bundleSize < 0)
            {
                newSlot.bundleSize = -newSlot.bundleSize;
                newSlot.createFromFile = true;
            }
            else
            {
                newSlot.createFromFile = false;
            }
            newSlot.refCount = 0;
            loadedAssetBundles[name] = newSlot;
            if (newSlot.createFromFile)
            {
                openFiles += 1;
            }
            Debuger.LogLoader("Load " + name + " ok");
        }
        // Cleared on both paths, so waiters in the loop above are released either way.
        loadingAssetBundles.Remove(name);
    }

    protected static void LoadSingleAssetBundleSync(string name)
    {
        if (RecoverAssetBundleFromTrash(name))
        {
            return;
        }

        if (loadedAssetBundles.ContainsKey(name))
        {
            return;
        }

        // gc files first
        if (openFiles > 100 && unloadFiles > 0)
        {
            gcfiles();
        }

        bool allowFromFile = openFiles <= 100;
        // load from file
        Debuger.LogLoader("Load " + name + "...");
        // fileSize works in both directions: 1 allows loading from a file and 0 does not; on
        // return its sign tells which way was used and its magnitude gives the size.
        int fileSize = (allowFromFile ? 1 : 0);
        AssetBundle bundle = AssetFileManager.LoadSingleAssetBundleSync(name, ref fileSize);
        // Unlike the async path, a failure stores no slot, so the following AddRef does nothing
        // and the next request tries again.
        if (bundle == null)
        {
            Debug.LogError("Load " + name + "fail");
        }
        else
        {
            AssetBundleSlot newSlot = new AssetBundleSlot();
            newSlot.name = name;
            newSlot.bundle = bundle;
            newSlot.unloadTime = 0f;
            newSlot.bundleSize = (fileSize > 0 ? fileSize : -fileSize);
            newSlot.createFromFile = fileSize < 0;
            newSlot.refCount = 0;
            loadedAssetBundles[name] = newSlot;
            if (newSlot.createFromFile)
            {
                openFiles += 1;
            }
            Debuger.LogLoader("Load " + name + " ok");
        }
    }

    // GC open files
    protected static void gcfiles()
    {
        // Only file-backed slots are closed, oldest first since the queue is appended to; the
        // index steps back after each removal so that the next slot is not skipped.
        for (int i = 0; i < unloadQueue.Count; ++i)
        {
            if (unloadQueue[i].createFromFile)
            {
                string bundleNameUnloaded = unloadQueue[i].name;
                unloadQueue[i].bundle.Unload(false);
                unloadQueue.RemoveAt(i);
                Debuger.LogLoader("Unload " + bundleNameUnloaded);
                --i;
                --openFiles;
                --unloadFiles;
                if (openFiles < 50)
                {
                    break;
                }
            }
        }
    }

    // GC bundles
    protected static void gc()
    {
        // The first pass drops slots with no bundle and slots queued for more than 60 seconds, and
        // sums the sizes of the rest; names in keepBundles are neither dropped nor counted.
        int memUsed = 0;

        string bundleName;

        // 移除超时或无需缓存的bundle
        for (int i = 0; i < unloadQueue.Count; ++i)
        {
            bundleName = unloadQueue[i].name;
            if (keepBundles.ContainsKey(bundleName))
            {
                continue;
            }

            if (unloadQueue[i].bundle == null || Time.time - unloadQueue[i].unloadTime > 60f)
            {
                if (unloadQueue[i].bundle != null)
                {
                    unloadQueue[i].bundle.Unload(false);
                }
                if (unloadQueue[i].createFromFile)
                {
                    openFiles -= 1;
                    unloadFiles -= 1;
                }
                unloadQueue.RemoveAt(i);
                Debuger.LogLoader("Unload " + bundleName);
                --i;
            }
            else
            {
                memUsed += unloadQueue[i].bundleSize;
            }
        }

        // 缓存容量限制
        int max = 30 * 1024 * 1024;
        // The budget depends on totalMem: for example 1200 gives 30 MB and 2500 gives 50 MB, while
        // 0 keeps the 30 MB default.
        if(totalMem > 0)
        {
            if(totalMem < 1000)
            {
                max = 10 * 1024 * 1024;		    // 小于1G -> 10M
            }
            else if(totalMem < 1500)
            {
                max = 30 * 1024 * 1024;		    // 最低档 30M
            }
            else if(totalMem < 2000)
            {
                max = 40 * 1024 * 1024;		    // 中等 40M
            }
            else
            {
                max = 50 * 1024 * 1024;		    // 2G+ 50M
            }
        }

        // The second pass evicts from the oldest end until the total fits; with a 10 MB budget and
        // queued sizes of 6, 5 and 4 MB (15 MB), only the 6 MB slot goes, which leaves 9 MB.
        for (int i = 0; i < unloadQueue.Count; ++i)
        {
            bundleName = unloadQueue[i].name;
            if (keepBundles.ContainsKey(bundleName))
            {
                continue;
            }

            if (memUsed > max)
            {
                // 内存超限释放
                if (unloadQueue[i].bundle != null)
                {
                    unloadQueue[i].bundle.Unload(false);
                }
                memUsed -= unloadQueue[i].bundleSize;
                if (unloadQueue[i].createFromFile)
                {
                    openFiles -= 1;
                    unloadFiles -= 1;
                }
                unloadQueue.RemoveAt(i);
                Debuger.LogLoader("Unload " + bundleName);
                --i;
            }
        }
    }

    // 增加/减少asset bundle的引用计数
    protected static void AddRef(string name, int delta)
    {
        // A name with no slot is ignored, as after a failed sync load.
        if (!loadedAssetBundles.ContainsKey(name))
        {
            return;
        }

        AssetBundleSlot slot = loadedAssetBundles[name];
        // A slot left by a failed async load is removed on its first AddRef, so the next load of
        // the name retries.
        if (slot.bundle == null)
        {
            loadedAssetBundles.Remove(name);
            return;
        }

        slot.refCount += delta;

        // At zero or below the slot moves to the queue with a timestamp, and gc runs at once, so
        // each final release may evict other queued bundles.
        if (slot.refCount <= 0)
        {
            loadedAssetBundles.Remove(name);
            if (slot.bundle != null)
            {
                Debuger.LogLoader("Add to unload queue " + name);
                slot.unloadTime = Time.time;
                unloadQueue.Add(slot);
                if (slot.createFromFile)
                {
                    unloadFiles += 1;
                }
            }
            gc();
        }
    }

    /// <summary>
    /// 加载资源包对应的asset bundle
    /// 从www对象中加载，加载完bundle后自动从内存中释放这个www对象
    /// 使用完bundle后，应该调用UnloadAssetBundle来释放对内存的引用
    /// </summary>
    public static IEnumerator LoadAssetBundle(string name)
    {
        if (GameConfig.LocalMode)
        {
            Debug.LogError("LoadAssetBundle is not supported in local mode.");
            yield break;
        }

        // Dependencies start loading in parallel; the index runs one past the end, and that extra
        // step is where the loop waits for outstanding loads.
        string[] depends = (string[])dependsTable[name];
        if (depends != null)
        {
            // 加载依赖
            List<string> loadingBundles = new List<string>();
            int i = 0;
            while (i <= depends.Length)
            {
                // Each pass first collects finished dependencies: every pending name that now has
                // a slot gets its reference and leaves the list.
                for (int j = 0; j < loadingBundles.Count; ++j)
                {
                    string thisName = loadingBundles[j];
                    if (loadedAssetBundles.ContainsKey(thisName))
                    {
                        AddRef(thisName, 1);
                        loadingBundles.RemoveAt(j);
                        --j;
                    }
                }

                // Once every dependency has been started, the loop stays at this index, one frame
                // per pass, until the pending list is empty.
                if (i == depends.Length)
                {
                    if (loadingBundles.Count == 0)
                    {
                        break;
                    }
                    yield return null;
                    i -= 1;
                }
                else if (!loadedAssetBundles.ContainsKey(depends[i]))
                {
                    // 下载太多时中止，等待第一波下载完毕后再继续
                    if (loadingBundles.Count >= 10 || loadingAssetBundles.Count >= 10)
                    {
                        i -= 1;
                        yield return null;
                    }
                    else
                    {
                        // load
                        GameMain.Instance.StartCoroutine(LoadSingleAssetBundle(depends[i]));
                        loadingBundles.Add(depends[i]);
                    }
                }
                else
                {
                    // Already-loaded dependencies get their reference at once, without waiting.
                    AddRef(depends[i], 1);
                }
                ++i;
            }
        }

        // 加载文件、资源
        yield return GameMain.Instance.StartCoroutine(LoadSingleAssetBundle(name));
        AddRef(name, 1);
    }

    /// <summary>
    /// 同步加载bundle
    /// </summary>
    public static void LoadAssetBundleSync(string name)
    {
        if (GameConfig.LocalMode)
        {
            Debug.LogError("LoadAssetBundleSync is not supported in local mode.");
            return;
        }

        string[] depends = (string[])dependsTable[name];
        if (depends != null)
        {
            // 加载依赖
            for (int i = 0; i < depends.Length; ++i)
            {
                // Each dependency loads and gets its reference one at a time, on the calling
                // frame.
                LoadSingleAssetBundleSync(depends[i]);
                AddRef(depends[i], 1);
            }
        }
        // 加载文件、资源
        LoadSingleAssetBundleSync(name);
        AddRef(name, 1);

    }

    // 获取已加载的asset bundle
    public static AssetBundle GetLoadedAssetBundle(string name)
    {
        if (GameConfig.LocalMode)
        {
            Debug.LogError("GetLoadedAssetBundle is not supported in local mode.");
            return null;
        }

        if (!loadedAssetBundles.ContainsKey(name))
        {
            return null;
        }
        // Can be null when a failed async load left an empty slot.
        return loadedAssetBundles[name].bundle;
    }

    /// <summary>
    /// 释放已经使用完的asset bundle对内存的占用
    /// 此函数与LoadAssetBundle配对使用
    /// </summary>
    public static void UnloadAssetBundle(string name, bool unloadDepends= true)
    {
        if (GameConfig.LocalMode)
        {
            Debug.LogError("UnloadAssetBundle is not supported in local mode.");
            return;
        }

        // With unloadDepends false only the named bundle loses a reference, so dependencies stay
        // held unless they are released by some other call.
        if (unloadDepends)
        {
            // 减少依赖文件的引用
            string[] depends = (string[])dependsTable[name];
            if (depends != null)
            {
                foreach (string depend in depends)
                {
                    AddRef(depend, -1);
                }
            }
        }
        AddRef(name, -1);
    }

    public static void UnloadAllAssetBundles()
    {
        if (GameConfig.LocalMode)
        {
            return;
        }

        // Every slot that holds a bundle is queued whatever its refCount, resident ones included;
        // gc never evicts those, so they remain recoverable.
        foreach (string key in loadedAssetBundles.Keys)
        {
            AssetBundleSlot slot = loadedAssetBundles[key];
            if (slot.bundle != null)
            {
                Debuger.LogLoader("Add to unload queue " + key);
                slot.unloadTime = Time.time;
                unloadQueue.Add(slot);
                if (slot.createFromFile)
                {
                    unloadFiles += 1;
                }
            }
        }
        loadedAssetBundles.Clear();
        gc();
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="name">
    /// 场景名
    /// </param>
    /// <returns></returns>
    public static IEnumerator LoadScene(string name)
    {
        loadingScene = true;
        if (!GameConfig.LocalMode)
        {
            // The scene's bundle is held only until LoadSceneAsync completes and is then released.
            string bundleName = "Scenes/" + name;
            yield return GameMain.Instance.StartCoroutine(LoadAssetBundle(bundleName));

            // Published in asyncOpt so that other code can read the scene's load progress, and
            // cleared when loading ends.
            AssetBundleManager.asyncOpt = SceneManager.LoadSceneAsync(name);
            yield return AssetBundleManager.asyncOpt;
            UnloadAssetBundle(bundleName);
        }
        else
        {
            AssetBundleManager.asyncOpt = SceneManager.LoadSceneAsync(name);
            yield return AssetBundleManager.asyncOpt;
        }
        AssetBundleManager.asyncOpt = null;
        loadingScene = false;
    }

    /// <summary>
    /// 检查资源数据文件是否存在
    /// </summary>
    public static bool IsResourceExists(string name)
    {
        if (GameConfig.LocalMode)
        {
            return localResources.ContainsKey(name);
        }
        else
        {
            // Spaces become underscores before lookup; the asset exists if its mapped bundle is
            // listed with either a .unz or a .dat extension, so "My Hero" mapped to "Pub/My_Hero"
            // checks "Pub/My_Hero.unz" and "Pub/My_Hero.dat".
            string bundle0 = (string)fileMap[name.Replace(" ", "_")] + ".unz";
            string bundle1 = (string)fileMap[name.Replace(" ", "_")] + ".dat";
            return AssetFileManager.versionsTable.ContainsKey(bundle0) || AssetFileManager.versionsTable.ContainsKey(bundle1);
        }
    }

    /// <summary>
    /// 异步加载
    /// 使用GameObject.Instantiate生成实例后，应调用UnloadAssetBundle
    /// </summary>
    public static IEnumerator LoadGameObject(string name, System.Type objType, Object[] result, bool autoUnloadBundle)
    {
        name = name.Replace(" ", "_");
        string bundleName = fileMap[name] as string;

        // 预取文件名与应用名字可能不一致
        if (bundleName == null)
        {
            // When the name has no mapping, the "dp_" form used for prefetched bundles is tried
            // next.
            bundleName = fileMap["dp_" + name] as string;
        }

        if (bundleName == null)
        {
            Debuger.LogError("Not found " + name);
            yield break;
        }

        // 缓存
        if (preloadedGameObjects.ContainsKey(bundleName))
        {
            result[0] = preloadedGameObjects[bundleName] as Object;
            yield break;
        }

        if (GameConfig.LocalMode)
        {
            // 直接从resources目录中读取文件
            if (localResources.ContainsKey(name))
            {
                string path = localResources[name] as string;
                ResourceRequest req = Resources.LoadAsync(path, objType);
                yield return req;
                // A typed load comes first; if that yields nothing, the same path is loaded
                // without a type.
                if (req.isDone)
                {
                    result[0] = req.asset;
                }
                if (result[0] == null)
                {
                    ResourceRequest req2 = Resources.LoadAsync(path);
                    yield return req2;
                    if (req2.isDone)
                    {
                        result[0] = req2.asset;
                    }
                }
            }
            else
            {
                Debuger.LogError("Miss resource: " + name);
            }
            yield break;
        }

        // 先加载AssetBundle
        yield return GameMain.Instance.StartCoroutine(LoadAssetBundle(bundleName));
        AssetBundle ab = GetLoadedAssetBundle(bundleName);
        if (ab != null)
        {
            result[0] = ab.LoadAsset(name, objType);
            if (result[0] == null)
            {
                result[0] = ab.LoadAsset(name);
            }
        }

        // 加载完资源后，释放对AssetBundle的引用
        if (autoUnloadBundle)
        {
            UnloadAssetBundle(bundleName);
        }
    }

    // 同步加载
    public static Object LoadGameObjectSync(string name, System.Type objType, bool autoUnloadBundle)
    {
        name = name.Replace(" ", "_");
        string bundleName = fileMap[name] as string;

        // 预取文件名与应用名字可能不一致
        if (bundleName == null)
        {
            // The sync path also tries "dp_" plus the name with a trailing underscore, before the
            // plain "dp_" form.
            bundleName = fileMap["dp_" + name + "_"] as string;
        }

        if (bundleName == null)
        {
            bundleName = fileMap["dp_" + name] as string;
        }

        if (bundleName == null)
        {
            Debuger.LogError("Not found " + name);
            return null;
        }

        // 缓存
        if (preloadedGameObjects.ContainsKey(bundleName))
        {
            Object obj = preloadedGameObjects[bundleName] as Object;
            if (obj == null)
            {
                Debuger.LogError("nil object");
            }
            return obj;
        }

        if (GameConfig.LocalMode)
        {
            // 直接从resources目录中读取文件
            if (localResources.ContainsKey(name))
            {
                string path = localResources[name] as string;
                // In local mode only GameObject requests get a typed load with an untyped
                // fallback; other types load without a type.
                if (objType == typeof(GameObject))
                {
                    Object ret = Resources.Load(path, objType);
                    if (ret == null)
                    {
                        ret = Resources.Load(path);
                    }
                    return ret;
                }
                else
                {
                    return Resources.Load(path);
                }
            }
            else
            {
                Debuger.LogError("Miss resource: " + name);
            }
            return null;
        }

        LoadAssetBundleSync(bundleName);
        AssetBundle ab = GetLoadedAssetBundle(bundleName);

        Object result = null;
        if (ab != null)
        {
            // A null type asks for the first asset of that name whatever its type.
            if (objType == null)
            {
                result = ab.LoadAsset(name);
            }
            else
            {
                result = ab.LoadAsset(name, objType);
                if (result == null)
                {
                    result = ab.LoadAsset(name);
                }
            }
        }

        // 加载完资源后，释放对AssetBundle的引用
        if (autoUnloadBundle)
        {
            UnloadAssetBundle(bundleName);
        }
        return result;
    }

    /// <summary>
    /// 预加载
    /// res
    /// </summary>
    public static void PreloadGameObject(string name, System.Type objType, bool autoUnloadBundle)
    {
        name = name.Replace(" ", "_");
        string bundleName = fileMap[name] as string;

        // 预取文件名与应用名字可能不一致
        if (bundleName == null)
        {
            bundleName = fileMap["dp_" + name] as string;
        }

        if (bundleName == null)
        {
            Debuger.LogError("bundleName == null, name=" + name);
            return;
        }

        // A name that is loading or already loaded is not queued again.
        if (preloadingGameObjects.ContainsKey(bundleName) || preloadedGameObjects.ContainsKey(bundleName))
        {
            return;
        }

        if (GameConfig.LocalMode || forceSyncLoad)
        {
            // The result is cached even when it is null, so IsGameObjectPreloaded then reports
            // true.
            preloadedGameObjects[bundleName] = LoadGameObjectSync(name, objType, autoUnloadBundle);
        }
        else
        {
            GameMain.Instance.StartCoroutine(PreloadGameObjectImpl(name, objType, autoUnloadBundle));
        }
    }

    // 异步预加载
    private static IEnumerator PreloadGameObjectImpl(string name, System.Type objType, bool autoUnloadBundle)
    {
        name = name.Replace(" ", "_");
        string bundleName = fileMap[name] as string;

        // 预取文件名与应用名字可能不一致
        if (bundleName == null)
        {
            bundleName = fileMap["dp_" + name] as string;
        }

        // At most about 10 preloads run at once; the rest poll each frame until a slot frees up.
        while (preloadingGameObjects.Count > 10)
        {
            yield return null;
        }

        preloadingGameObjects[bundleName] = name;
        Object[] result = new Object[1];
        yield return GameMain.Instance.StartCoroutine(LoadGameObject(name, objType, result, autoUnloadBundle));
        // The result is cached before the name leaves the preloading table, so a name is never in
        // neither table while its load is finishing.
        preloadedGameObjects[bundleName] = result[0];
        preloadingGameObjects.Remove(bundleName);
    }
    /// <summary>
    /// 判断某一物体是否已经预加载
    /// </summary>
    /// <param name="name">物体名称</param>
    /// <returns>true为已经预加载，false为没有</returns>
    public static bool IsGameObjectPreloaded(string name)
    {
        name = name.Replace(" ", "_");
        string bundleName = fileMap[name] as string;

        // 预取文件名与应用名字可能不一致
        if (bundleName == null)
        {
            bundleName = fileMap["dp_" + name] as string;
        }
        return bundleName != null && preloadedGameObjects.ContainsKey(bundleName);
    }
    /// <summary>
    /// 判断某一物体是否正在预加载
    /// </summary>
    /// <param name="name">物体名称</param>
    /// <returns>true为正在预加载，false为没有</returns>
    public static bool IsGameObjectPreloading(string name)
    {
        name = name.Replace(" ", "_");
        string bundleName = fileMap[name] as string;

        // 预取文件名与应用名字可能不一致
        if (bundleName == null)
        {
            bundleName = fileMap["dp_" + name] as string;
        }
        return bundleName != null && preloadingGameObjects.ContainsKey(bundleName);
    }
    // 清空预加载
    public static void ClearPreloadedGameObjects()
    {
        // Only the cached references are dropped; bundles kept by preloads that had
        // autoUnloadBundle set to false keep their references.
        preloadedGameObjects.Clear();
    }
    // 正在预加载的数量
    public static int GetPreloadingCount()
    {
        return preloadingGameObjects.Count;
    }
    // 已经加载完毕的数量
    public static int GetPreloadedCount()
    {
        return preloadedGameObjects.Count;
    }
    /// <summary>
    /// 判断指定名字的AssetBundle是否启用了缓存纹理
    /// 每一个AssetBundle文件都对应一个Prefab
    /// </summary>
    public static bool ContainsCachedTexture(string name)
    {
        if (GameConfig.LocalMode)
        {
            return false;
        }

        name = name.Replace(" ", "_");
        string bundleName = fileMap[name] as string;

        // 预取文件名与应用名字可能不一致
        if (bundleName == null)
        {
            bundleName = fileMap["dp_" + name] as string;
        }
        // True if the bundle has any of the three caches enabled in clientFiles.xml.
        return bundleName != null && (useTextureCacheBundles.ContainsKey(bundleName) || useFontCacheBundles.ContainsKey(bundleName) || useBmFontCacheBundles.ContainsKey(bundleName));
    }

    /// <summary>
    /// 加载某一物体的纹理
    /// </summary>
    /// <param name="obj">物体实例</param>
    /// <param name="name">物体名称</param>
    public static void LoadCachedTexture(GameObject obj, string name)
    {
        if (GameConfig.LocalMode)
        {
            return;
        }

        name = name.Replace(" ", "_");
        string bundleName = fileMap[name] as string;

        // 预取文件名与应用名字可能不一致
        if (bundleName == null)
        {
            bundleName = fileMap["dp_" + name] as string;
        }

        // 加载子物体上带图集的UISprite材质
        if (bundleName != null && useTextureCacheBundles != null && useTextureCacheBundles.ContainsKey(bundleName))
        {
            // Inactive children are included; for each sprite material listed in materialDepends,
            // only texture properties that are still empty are filled from TextureCache.
            UISprite[] uisprites = obj.transform.GetComponentsInChildren<UISprite>(true);
            for  (int i = 0; i < uisprites.Length; ++i)
            {
                if (uisprites[i].atlas == null)
                {
                    continue;
                }
                Material mat = uisprites[i].atlas.spriteMaterial;
                if (mat == null)
                {
                    continue;
                }
                string matName = mat.name;

                if (!materialDepends.ContainsKey(matName))
                {
                    continue;
                }
                string[] _params = (string[])materialDepends[matName];
                // The params array alternates property and texture names, e.g. "_MainTex",
                // "AtlasA", so j steps by 2.
                for (int j = 0; j < _params.Length; j += 2)
                {
                    string prop = _params[j];
                    string texName = _params[j + 1];
                    if (mat.GetTexture(prop) == null)
                    {
                        Texture tex = TextureCache.LoadTexture(texName);
                        mat.SetTexture(prop, tex);
                    }
                }
            }
        }

        // 加载label上的动态字体
        if (bundleName != null && useFontCacheBundles != null && useFontCacheBundles.ContainsKey(bundleName))
        {
            // For a label whose bitmap font name appears in fontMapping, a missing dynamic font is
            // loaded from the mapped path.
            UILabel[] labels = obj.transform.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labels.Length; ++i)
            {
                if (labels[i].bitmapFont == null)
                {
                    continue;
                }
                string fontName = labels[i].bitmapFont.name;
                if (!fontMapping.ContainsKey(fontName))
                {
                    // 系统内部字体
                    continue;
                }

                // 如果动态字体为空则加载之
                if (labels[i].bitmapFont.dynamicFont == null)
                {
                    string fontURL = (string)fontMapping[fontName];
                    Font font = TextureCache.LoadFont(fontURL);
                    labels[i].bitmapFont.dynamicFont = font;
                }
            }   // next i
        }

        // 加载label上的位图字体
        if (bundleName != null && useBmFontCacheBundles != null && useBmFontCacheBundles.ContainsKey(bundleName))
        {
            // For a label whose bitmap font name appears in bmFontMapping, a missing atlas is
            // loaded from the second entry of that mapping.
            UILabel[] labels = obj.transform.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labels.Length; ++i)
            {
                if (labels[i].bitmapFont == null)
                {
                    continue;
                }
                string bmFontName = labels[i].bitmapFont.name;
                if (!bmFontMapping.ContainsKey(bmFontName))
                {
                    // 系统内部字体
                    continue;
                }

                // 如果字体图集为空则加载之
                if (labels[i].bitmapFont.atlas == null)
                {
                    string[] fontInfo = (string[])bmFontMapping[bmFontName];
                    string fontURL = fontInfo[0];
                    string atlasURL = fontInfo[1];
                    UIAtlas uiatlas = TextureCache.LoadUIFontAtlas(atlasURL);
                    labels[i].bitmapFont.atlas = uiatlas;
                }
            }   // next i
        }
    }

    /// <summary>
    /// After an update has replaced a file, rebuilds whatever depends on it: the dependency tables,
    /// the Lua scripts, the cached textures and any loaded bundle of the same name.
    /// </summary>
    public static IEnumerator OnFileUpdated(string name)
    {
        if (name == "clientFiles.xml")
        {
            yield return GameMain.Instance.StartCoroutine(LoadDepends());
        }

        if (name == "Lua/luascripts.dat")
        {
            yield return GameMain.Instance.StartCoroutine(ExtractLuaScripts());
        }

        // The extension is cut off to get the resource name, so "Pub/Hero.unz" affects "Pub/Hero".
        int pos = name.LastIndexOf('.');
        if (pos != -1)
        {
            TextureCache.RemoveFromCache(name.Substring(0, pos));
            string resName = name.Substring(0, pos);
            if (loadedAssetBundles.ContainsKey(resName))
            {
                // The bundle is reloaded synchronously into the same slot, so its refCount and
                // existing references stay valid.
                AssetBundleSlot slot = loadedAssetBundles[resName];
                slot.bundle.Unload(false);
                if (slot.createFromFile)
                {
                    openFiles -= 1;
                }
                // A bundle that was file-backed is allowed to load from a file again.
                int fileSize = (slot.createFromFile ? 1 : 0);
                AssetBundle bundle = AssetFileManager.LoadSingleAssetBundleSync(resName, ref fileSize);
                if (bundle == null)
                {
                    Debug.LogError("Load " + resName + "fail");
                    // On failure the slot is removed, so later AddRef calls for this name are
                    // ignored.
                    loadedAssetBundles.Remove(resName);
                }
                else
                {
                    slot.bundle = bundle;
                    slot.bundleSize = (fileSize > 0 ? fileSize : -fileSize);
                    slot.createFromFile = fileSize < 0;
                    if (slot.createFromFile)
                    {
                        openFiles += 1;
                    }
                    Debuger.LogLoader("Load " + name + " ok");
                }
            }
        }
    }

    // 加载文件包
    public static IEnumerator LoadPackageFile(string path, PackageFile pkgFile, LuaFunction func)
    {
        LoadFileRequest req = new LoadFileRequest(path);
        yield return GameMain.Instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));

        // On a failed load the callback still runs, with no argument, so the Lua side can tell
        // failure from success; it is then disposed.
        if (req.data == null)
        {
            if (func != null)
            {
                func.Call();
                func.Dispose();
            }
            yield break;
        }

        // 解压
        byte[] data = req.data;
        // Data detected as compressed is LZMA-decompressed before the package parses it.
        if (AssetFileManager.IsPIPLZ(req.data))
        {
            data = LZMA.Decompress(req.data);
            req.data = null;
        }
        
        pkgFile.Load(data);
        data = null;

        if (func != null)
        {
            // The callback gets the loaded package and is disposed after this one call.
            func.Call(pkgFile);
            func.Dispose();
        }
    }

}
