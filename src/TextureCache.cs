using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Textures, fonts and font atlases that bundles leave out, loaded once from their own bundles (named in
/// clientFiles.xml) and kept until the file is updated.
/// </summary>
public static class TextureCache
{
    // bundle name ==> asset
    private static Dictionary<string, UnityEngine.Object> cache = new Dictionary<string, UnityEngine.Object>();

    public static Texture LoadTexture(string name)
    {
        return Load(name, typeof(Texture)) as Texture;
    }

    public static Font LoadFont(string name)
    {
        return Load(name, typeof(Font)) as Font;
    }

    public static UIAtlas LoadUIFontAtlas(string name)
    {
        return Load(name, typeof(UIAtlas)) as UIAtlas;
    }

    public static void RemoveFromCache(string name)
    {
        cache.Remove(name);
    }

    // The asset of that type named as the bundle's file, else the first of that type in it. A bundle
    // already loaded (such as a font bundle loaded at start) is used as it is; one loaded here is released.
    private static UnityEngine.Object Load(string name, Type type)
    {
        UnityEngine.Object asset;
        if (cache.TryGetValue(name, out asset) && asset != null)
        {
            return asset;
        }
        if (GameConfig.LocalMode)
        {
            asset = Resources.Load(name, type);
        }
        else
        {
            AssetBundle ab = AssetBundleManager.GetLoadedAssetBundle(name);
            bool loadedHere = (ab == null);
            if (loadedHere)
            {
                AssetBundleManager.LoadAssetBundleSync(name);
                ab = AssetBundleManager.GetLoadedAssetBundle(name);
            }
            if (ab != null)
            {
                asset = ab.LoadAsset(Path.GetFileName(name), type);
                if (asset == null)
                {
                    foreach (UnityEngine.Object o in ab.LoadAllAssets())
                    {
                        UnityEngine.Object fit = (o is GameObject && type.IsSubclassOf(typeof(Component))) ? ((GameObject)o).GetComponent(type) : o;
                        if (fit != null && type.IsInstanceOfType(fit))
                        {
                            asset = fit;
                            break;
                        }
                    }
                }
            }
            if (loadedHere)
            {
                AssetBundleManager.UnloadAssetBundle(name);
            }
        }
        if (asset == null)
        {
            Debuger.LogError("TextureCache: no " + type.Name + " in " + name);
            return null;
        }
        cache[name] = asset;
        return asset;
    }
}
