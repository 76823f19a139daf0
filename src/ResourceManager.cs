using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads resources through AssetBundleManager (bundles, or Resources in local mode), keeps the prefabs
/// asked to be cached, and reads packaged and cached files.
/// </summary>
public class ResourceManager
{
    private static ResourceManager instance = null;

    // Prefabs kept by LoadGO(cachePrefab = true)   name ==> GameObject
    private static Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();

    public static ResourceManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ResourceManager();
        }
        return instance;
    }

    public static void ClearCache()
    {
        prefabCache.Clear();
    }

    /// <summary>
    /// Loads the prefab itself (not an instance) synchronously; null when it is missing.
    /// </summary>
    public static GameObject LoadGO(string name, bool autoUnloadBundle, bool cachePrefab)
    {
        GameObject prefab;
        if (prefabCache.TryGetValue(name, out prefab) && prefab != null)
        {
            return prefab;
        }
        prefab = AssetBundleManager.LoadGameObjectSync(name, typeof(GameObject), autoUnloadBundle) as GameObject;
        if (cachePrefab && prefab != null)
        {
            prefabCache[name] = prefab;
        }
        return prefab;
    }

    public static UnityEngine.Object Load(string path, bool autoUnloadBundle)
    {
        return AssetBundleManager.LoadGameObjectSync(path, null, autoUnloadBundle);
    }

    public static UnityEngine.Object Load(string path, Type type, bool autoUnloadBundle)
    {
        return AssetBundleManager.LoadGameObjectSync(path, type, autoUnloadBundle);
    }

    /// <summary>
    /// A data file packaged with the client, such as "/config.txt", read before the bundle system starts:
    /// under GameConfig.dataPath, or from the APK's assets on Android. Null when it is missing.
    /// </summary>
    public static byte[] FindResource(string path)
    {
        string file = GameConfig.dataPath + path;
        if (File.Exists(file))
        {
            return File.ReadAllBytes(file);
        }
        if (Application.platform == RuntimePlatform.Android && File.Exists(Application.dataPath))
        {
            return LZMA.LoadFileFromAPK(Application.dataPath, "assets" + path);
        }
        return null;
    }

    public static byte[] ReadFileFromCachePath(string fileName)
    {
        string file = Path.Combine(GameConfig.cachePath, fileName);
        if (File.Exists(file))
        {
            return File.ReadAllBytes(file);
        }
        return null;
    }

    public static void SaveFileToCachePath(string fileName, byte[] data)
    {
        string file = Path.Combine(GameConfig.cachePath, fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, data);
    }

    /// <summary>
    /// Local mode: a picture such as the cover "LoginJPG" from Resources, at its filelist path if listed.
    /// </summary>
    public static Texture2D loadTexture2DFromFile(string name)
    {
        string path = AssetBundleManager.localResources[name] as string;
        Texture2D tex = Resources.Load<Texture2D>(path != null ? path : name);
        if (tex == null)
        {
            Debuger.LogError("loadTexture2DFromFile failed: " + name);
        }
        return tex;
    }
}
