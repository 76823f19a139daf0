/*
 * Supplies emoji textures by integer index, from memory, from a PNG cache on disk, or by download.
 * GetEmojiTexture returns null while a texture is unavailable and starts a download on the first
 * miss. Update must be called repeatedly to turn finished downloads into textures and save them to
 * disk, so callers keep asking until a non-null texture comes back.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

class EmojiTextureManager
{
    protected static Dictionary<int, Texture2D> loadedTextures = new Dictionary<int, Texture2D>();
    /// <summary>
    /// Update moves an index from here to loadedTextures when its download finishes.
    /// </summary>
    protected static Dictionary<int, WWW> loadingTextures = new Dictionary<int, WWW>();
    protected static string downloadURL = "http://cdn.example/emoji/";

    public static void SetDownloadURL(string url)
    {
        downloadURL = url;
    }

    /// <summary>
    /// Must be called repeatedly, since only here do finished downloads become textures. The keys
    /// are copied first because entries are removed during the loop.
    /// </summary>
    public static void Update()
    {
        if (loadingTextures.Count > 0)
        {
            int[] keys = new int[loadingTextures.Count];
            loadingTextures.Keys.CopyTo(keys, 0);
            foreach (int index in keys)
            {
                WWW www = loadingTextures[index];
                if (www.isDone)
                {
                    // A failed download still stores a blank 2x2 texture, so the index is not
                    // downloaded again while the process runs.
                    if (www.error != null)
                    {
                        Texture2D emptyTexture = new Texture2D(2, 2);
                        loadedTextures.Add(index, emptyTexture);
                    }
                    else
                    {
                        // LoadImage replaces the 2x2 placeholder size with the image's real size.
                        Texture2D texture = new Texture2D(2, 2);
                        texture.LoadImage(www.bytes);
                        loadedTextures.Add(index, texture);
                        string cacheDir = GameConfig.cachePath + "/Emoji";
                        if (!Directory.Exists(cacheDir))
                        {
                            Directory.CreateDirectory(cacheDir);
                        }
                        string fileName = index + ".png";
                        string savePath = cacheDir + "/" + fileName;
                        File.WriteAllBytes(savePath, www.bytes);
                    }
                    www.Dispose();
                    loadingTextures.Remove(index);
                }
            }
        }
    }

    /// <summary>
    /// Returns the texture if it is in memory or in the disk cache, and otherwise null. The first
    /// miss starts a download, and later calls return null until Update completes it.
    /// </summary>
    public static Texture2D GetEmojiTexture(int index)
    {
        if (loadedTextures.ContainsKey(index))
        {
            return loadedTextures[index];
        }
        if (loadingTextures.ContainsKey(index))
        {
            return null;
        }
        string cacheDir = GameConfig.cachePath + "/Emoji";
        string fileName = index + ".png";
        string cachedPath = cacheDir + "/" + fileName;
        if (File.Exists(cachedPath))
        {
            Texture2D texture = new Texture2D(2, 2);
            byte[] bytes = File.ReadAllBytes(cachedPath);
            texture.LoadImage(bytes);
            loadedTextures.Add(index, texture);
            return texture;
        }
        WWW www = new WWW(downloadURL + fileName);
        loadingTextures.Add(index, www);
        return null;
    }
}
