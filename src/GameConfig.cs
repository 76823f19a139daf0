/*
 * Holds the client's global settings as static fields with built-in defaults, and loadConfig
 * overwrites them from config.txt. It also works out platform-specific folders once and caches
 * them: where bundled data is read from, the URL form of that folder for WWW loading, a writable
 * cache folder, and the Lua script folder. The Lua folder depends on LocalMode, and so on
 * loadConfig having run first. The remaining helpers ask an Android Java plugin for device
 * details, log what they get, and fall back to a default when the call throws.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class GameConfig
{
    public const string clientFilesName = "clientFiles.xml";
    public const string versionsFileName = "versions.xml";

    //客户端的一些全局变量
    public static string ProjName = "LOP";

    /// <summary>
    /// Set only from the config key lang, and null until then.
    /// </summary>
    public static string Language;

    public static string Version = "1.0";
    /// <summary>
    /// Filled only by loadConfig from the Version line, so it stays 0 if the file has no such line,
    /// even though Version defaults to 1.0.
    /// </summary>
    public static int VersionInt;
    public static bool optional = false;

    public static bool DebugMode = true;//调试模式
    public static bool LocalMode = true;//本地模式
    public static bool ShowServerList = true;//服务器列表

    public static string IpdUrl;//充值请求URL
    public static string TestIpdUrl;//充值请求URL

    public static string FileServerURL = "http://127.0.0.1:8203";

    public static bool LogMode = true; //日志
    public static bool LogLoader = true; //资源加载
    public static long FirmwareVersion = 201607271600; //资源版本

    public static string ChannelCode = "CCCCCPiP";

    public static int WORLD_WIDTH = 150;
    public static int WORLD_HEITH = 150;

    public static bool ObbMode = false;
    public static string PlatformID;
    public static string LoginMode = null;//sdk的类型（目前主要区分迅雷和谷歌）

    private static string _luapath;
    /// <summary>
    /// With LocalMode off, the path is rebuilt from cachePath on every call and never cached. With
    /// LocalMode on, the platform path is worked out once and kept, so a cached local path never
    /// changes afterwards.
    /// </summary>
    public static string GetLuaPath()
    {
        if (!LocalMode)
        {
            return cachePath + "/LuaCode/";
        }
        if (_luapath == null)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    _luapath = Application.dataPath + "/Lua/";
                    break;
                case RuntimePlatform.WindowsPlayer:
                    _luapath = Application.dataPath + "/StreamingAssets/Lua/";
                    break;
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    // In the editor, scripts come from the project folder named by ProjName, which
                    // with the default is LOP/Lua/Lua/ under the Assets folder.
                    _luapath = Application.dataPath + "/" + GameConfig.ProjName + "/Lua/Lua/";
                    break;
                default:
                    // Any platform not named above reads scripts straight from the persistent data
                    // folder.
                    _luapath = Application.persistentDataPath + "/";
                    break;
            }
        }
        return _luapath;
    }

    /// <summary>
    /// 当前客户端平台
    /// </summary>
    public static string Platform
    {
        get
        {
            // Both the Windows and macOS editors report Windows32, as does the Windows player,
            // while the macOS player and every other platform get an empty string.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iPhone";
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsPlayer:
                    return "Windows32";
                default:
                    return string.Empty;
            }
        }
    }

    private static string _dataPath;//工程文件资源目录
    public static string dataPath
    {
        get
        {
            // Guarded by inited rather than a null check, so the platform is examined only once.
            // On a platform that matches none of the branches, _dataPath stays null and is
            // returned as null from then on.
            if (!inited)
            {
                inited = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    _dataPath = Application.dataPath;
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    _dataPath = Application.dataPath + "/Raw";
                }
                else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                {
                    _dataPath = Application.dataPath;
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    _dataPath = Application.dataPath + "/StreamingAssets";
                }
            }
            return _dataPath;
        }
    }

    private static bool inited = false;
    private static string _dataPathWWW;
    /// <summary>
    /// 工程资源WWW目录
    /// </summary>
    public static string dataPathWWW
    {
        get
        {
            // Null means not yet computed. A platform that matches no branch leaves it null, so
            // every call retries and returns null.
            if (_dataPathWWW == null)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    _dataPathWWW = "jar:file://" + Application.dataPath + "!/assets";
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    _dataPathWWW = "file://" + Application.dataPath + "/Raw";
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    _dataPathWWW = "file://" + Application.dataPath + "/StreamingAssets";
                }
                else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    _dataPathWWW = "file://" + Application.dataPath + "/StreamingAssets";
                }
            }
            return _dataPathWWW;
        }
    }

    private static string _cachePath;
    /// <summary>
    /// 缓存目录
    /// </summary>
    public static string cachePath
    {
        get
        {
            if (_cachePath == null)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    _cachePath = Application.persistentDataPath;
                    // On a development build for Android, the presence of this marker file redirects
                    // the cache to external storage for debugging.
                    if (Debug.isDebugBuild && File.Exists("/mnt/sdcard/mango/mangoDebuger.txt"))//调试用外部目录
                    {
                        _cachePath = "/mnt/sdcard/mango";
                    }
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    _cachePath = Application.persistentDataPath;
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    // Puts the cache next to the data folder, so a data path of X/Game_Data
                    // resolves to X/Cache, and the folder is created on first use.
                    _cachePath = Path.GetFullPath(Application.dataPath + "/../Cache");
                    if (!Directory.Exists(_cachePath))
                    {
                        Directory.CreateDirectory(_cachePath);
                    }
                }
                else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                {
                    _cachePath = Application.persistentDataPath;
                }
            }
            return _cachePath;
        }
    }
    /// <summary>
    /// 读取配置文件
    /// </summary>
    public static void loadConfig()
    {
        string path = "/config.txt";
        // A null result means the file was not found: only a warning is logged, and every default
        // stays in place.
        byte[] buffer = ResourceManager.FindResource(path);
        if (buffer != null)
        {
            // Set before the file is parsed, so a config line with the same key is passed to
            // HCGlobal after it.
            HCGlobal.setGlobalValue("API_VERSION", "2");
            // Lines must be separated by CRLF, and empty lines are dropped.
            string[] lines = Encoding.UTF8.GetString(buffer).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                if (line.StartsWith("#"))//以下是注释
                {
                    continue;
                }
                // Splitting at the first = lets values contain = themselves, so a=b=c gives key a
                // and value b=c. Keys and values are not trimmed, so a space before = leaves a key
                // that matches none of the branches below.
                int idx = line.IndexOf('=');
                // This test also rejects a line that starts with =, so an empty key produces a
                // warning instead of being stored.
                if (idx > 0)
                {
                    string key = line.Substring(0, idx);
                    string value = line.Substring(idx + 1, line.Length - idx - 1);
                    // Every pair is passed to HCGlobal, including keys that have no branch below.
                    HCGlobal.setGlobalValue(key, value);
                    if (key.Equals("Version"))
                    {
                        Version = value;
                        // Dots are removed, and a two-digit result gets a trailing 0: 1.0 becomes
                        // 10 and then 100, while 1.2.3 becomes 123 unchanged. int.Parse throws if
                        // anything other than digits remains.
                        string versionDigits = Version.Replace(".", string.Empty);
                        if (versionDigits.Length == 2)
                        {
                            versionDigits += "0";
                        }
                        VersionInt = int.Parse(versionDigits);
                    }
                    else if (key.Equals("lang"))
                    {
                        Language = value;
                    }
                    else if (key.Equals("FileServerURL"))
                    {
                        FileServerURL = value;
                    }
                    else if (key.Equals("EmojiURL"))
                    {
                        EmojiTextureManager.SetDownloadURL(value);
                    }
                    else if (key.Equals("FirmwareVersion"))
                    {
                        // long.Parse throws on a non-numeric value, which ends the load at this
                        // line.
                        FirmwareVersion = long.Parse(value);
                    }
                    else if (key.Equals("DebugMode"))
                    {
                        // A value saved in PlayerPrefs under lop_DebugMode overrides the file, but
                        // only when it is exactly true or false. Anything else, including no saved
                        // value, falls back to the file's value.
                        string savedMode = PlayerPrefs.GetString("lop_DebugMode");
                        if (savedMode == "true")
                        {
                            DebugMode = true;
                        }
                        else if (savedMode == "false")
                        {
                            DebugMode = false;
                        }
                        else
                        {
                            DebugMode = value.Equals("true");
                        }
                    }
                    else if (key.Equals("LocalMode"))
                    {
                        // These flag branches accept only the exact lowercase text true, so any
                        // other value, including True, sets the flag to false.
                        LocalMode = value.Equals("true");
                    }
                    else if (key.Equals("LogMode"))
                    {
                        LogMode = value.Equals("true");
                    }
                    else if (key.Equals("ServerList"))
                    {
                        ShowServerList = value.Equals("true");
                    }
                    else if (key.Equals("IpdUrl"))
                    {
                        IpdUrl = value;
                    }
                    else if (key.Equals("TestIpdUrl"))
                    {
                        TestIpdUrl = value;
                    }
                    else if (key.Equals("ChannelCode"))
                    {
                        ChannelCode = value;
                    }
                    else if (key.Equals("PlatformID"))
                    {
                        PlatformID = value;
                    }
                    else if (key.Equals("ObbMode"))
                    {
                        ObbMode = value.Equals("true");
                    }
                    else if (key.Equals("LoginMode"))
                    {
                        LoginMode = value;
                    }
                }
                else
                {
                    Debuger.LogWarning("key value not pairs :" + line);
                }
            }
        }
        else
        {
            Debuger.LogWarning("can not find config.txt");
        }
    }

    /// <summary>
    /// 是否是苹果平台
    /// </summary>
    public static bool isApplePlatform()
    {
        // Counts the macOS editor and player along with iOS, unlike Platform, which reports the
        // macOS editor as Windows32.
        return Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXPlayer
                || Application.platform == RuntimePlatform.OSXEditor;
    }

    public static string getPhoneModel()
    {
        return SystemInfo.deviceModel;
    }

    public static string getPhoneNumber()
    {
        string phoneNumber = string.Empty;
        // Each plugin getter starts from a default and replaces it with the result of the Java
        // static method. If creating the class or making the call throws, it keeps the default and
        // logs a warning.
        try
        {
            AndroidJavaClass pluginClass = new AndroidJavaClass("UnityAndroidLib");
            phoneNumber = pluginClass.CallStatic<string>("getPhoneNumber");
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        Debuger.Log("getPhoneNumber = " + phoneNumber);
        return phoneNumber;
    }

    public static string getLocalCountry()
    {
        string country = string.Empty;
        try
        {
            AndroidJavaClass pluginClass = new AndroidJavaClass("UnityAndroidLib");
            country = pluginClass.CallStatic<string>("GetLocalCountry");
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        Debuger.Log("getLocalCountry = " + country);
        return country;
    }

    public static string getLocalLanguage()
    {
        string local = string.Empty;
        try
        {
            AndroidJavaClass pluginClass = new AndroidJavaClass("UnityAndroidLib");
            local = pluginClass.CallStatic<string>("GetLocalLanguage");
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        Debuger.Log("getLocalLanguage = " + local);
        return local;
    }

    public static string getMacAddress()
    {
        string mac = string.Empty;
        try
        {
            AndroidJavaClass pluginClass = new AndroidJavaClass("UnityAndroidLib");
            mac = pluginClass.CallStatic<string>("getMacAddress");
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        Debuger.Log("getMacAddress = " + mac);
        return mac;
    }

    public static string getClientSerial()
    {
        // Tries sources in turn until one gives an id of at least five characters: the plugin's
        // device id, then SystemInfo.deviceUniqueIdentifier, then the MAC address, and finally an
        // id stored in a file. The two middle sources are also discarded when they contain 000000,
        // but the plugin's id is not checked for that.
        string uid = null;
        try
        {
            AndroidJavaClass pluginClass = new AndroidJavaClass("UnityAndroidLib");
            uid = pluginClass.CallStatic<string>("getDeviceID");
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        if (uid == null || uid.Length < 5)
        {
            uid = SystemInfo.deviceUniqueIdentifier;
            if (uid != null && uid.Contains("000000"))//an invalid id
            {
                uid = null;
            }
        }
        if (uid == null || uid.Length < 5)
        {
            uid = getMacAddress();
            if (uid != null && uid.Contains("000000"))//an invalid id
            {
                uid = null;
            }
        }
        // getMacAddress returns empty rather than null on failure: a short id falls through too.
        if (uid == null || uid.Length < 5)
        {
            // The generated id is written once and read back on later runs. A file that already
            // exists is returned as read, without the length check.
            string path = Path.Combine(Application.persistentDataPath, "clientserial.data");
            if (!File.Exists(path))
            {
                int time = (int)(Util.GetTime() / 1000);
                int r = Util.Random(10000, 100000);
                // The id is auto, followed by GetTime divided by 1000 and cast to int, followed by
                // the random number, so a time of 123456 and an r of 54321 give auto12345654321.
                uid = "auto" + time + r;
                File.WriteAllText(path, uid);
            }
            else
            {
                uid = File.ReadAllText(path);
            }
        }
        return uid;
    }

    /// <summary>
    /// 把字符串转成ASCII码
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string encodeASCII(string str)
    {
        string reval = string.Empty;
        // Percent-encodes every byte of str in Encoding.Default, letters and digits included, so A
        // gives %41 where that encoding maps A to 0x41.
        byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
        int L = bytes.Length;
        for (int i = 0; i < L; i++)
        {
            reval += "%";
            string strb = bytes[i].ToString("X2");
            reval += strb.Substring(strb.Length - 2, 2);
        }
        return reval;
    }

    /// <summary>
    /// 转换Unicode码
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string decodeASCII(string str)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int length = str.Length;
        int index = 0;
        int loc = str.IndexOf("\\u", index);
        while (loc != -1)
        {
            if (loc > index)
            {
                string sttmp = str.Substring(index, loc - index);
                sb.Append(sttmp);
            }
            if (loc < length - 5)
            {
                string s1 = str.Substring(loc, 6);
                int chr = ToolUA.StrToInt(s1);
                string letter = string.Empty;
                letter += (char)chr;
                sb.Append(letter);
                index = loc + 6;
                loc = str.IndexOf("\\u", index);
            }
            else
            {
                // An escape cut short by the end of the string stops decoding, and it is copied
                // along with the rest as it stands.
                index = loc;
                break;
            }
        }
        string endst = str.Substring(index, length - index);
        sb.Append(endst);
        return sb.ToString();
    }

    public static string getChannelCode()
    {
        return ChannelCode;
    }

    public static string getPackageName()
    {
        // Returned unchanged when the plugin call throws.
        string pkgName = "com.pip.lop";
        try
        {
            AndroidJavaClass pluginClass = new AndroidJavaClass("com.android.android2unity.UnityAndroidPartnerLib");
            pkgName = pluginClass.CallStatic<string>("getPackageName");
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        Debuger.Log("getPackageName = " + pkgName);
        return pkgName;
    }
}
