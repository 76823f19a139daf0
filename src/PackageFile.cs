/*
 * Holds named byte blobs in memory and reads or writes them as one binary package. The layout is a
 * length-prefixed name, an Int32 version and an Int16 entry count, all in BinaryWriter's
 * little-endian form. Each entry follows as a name, an Int32 length and the bytes. The files list
 * keeps entry order for Save and index access, and fileMap gives lookup by name; Load, AddFile and
 * RemoveFile update both.
 */
using System;
using System.IO;
using System.Collections;

/// <summary>
/// 数据文件
/// </summary>
public class PackageFile
{
    /// <summary>
    /// 构造
    /// </summary>
    public PackageFile()
    {
        files = new ArrayList();
        fileMap = new Hashtable();
    }

    /// <summary>
    /// 加载
    /// </summary>
    /// <param name="f">文件名</param>
    public void Load(string f)
    {
       
        // Load(Stream) closes its reader and with it this stream, so the using block finds the
        // stream already closed.
        using (FileStream fs = new FileStream(f,FileMode.Open))
        {
            Load(fs);
        }
    }

    /// <summary>
    /// 加载
    /// </summary>
    /// <param name="data">数据</param>
    public void Load(byte[] data)
    {
        MemoryStream ms = new MemoryStream(data);
        Load(ms);
        ms.Close();
    }

    /// <summary>
    /// 加载
    /// </summary>
    /// <param name="input">数据输入</param>
    public void Load(Stream input)
    {
        // Loading replaces all current entries; nothing is merged.
        files.Clear();
        fileMap.Clear();
        BinaryReader r = new BinaryReader(input);
        name = r.ReadString();
        version = r.ReadInt32();
        // A negative count reads no entries.
        int fileCount = r.ReadInt16();
        for (int i = 0;i < fileCount; i ++)
        {
            PackageFileItem f = new PackageFileItem();
            f.name = r.ReadString();
            int len = r.ReadInt32();
            f.data = r.ReadBytes(len);
            files.Add(f);
            // If the package repeats a name, both entries stay in the list, but the map points at
            // the later one.
            fileMap[f.name] = f;
        }
        r.Close();
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="f">文件名</param>
    public void Save(string f)
    {
        using (Stream s = new FileStream(f,FileMode.Create))
        {
            Save(s);
        }
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="os">数据输出</param>
    public void Save(Stream os)
    {
        BinaryWriter w = new BinaryWriter(os);
        if (name == null)
        {
            // A null name becomes the text "null" and stays in the field, because BinaryWriter
            // cannot write a null string.
            name = "null";
        }
        w.Write(name);
        w.Write(version);
        int n = files.Count;
        w.Write((Int16)n);
        for (int i = 0; i < n; i ++)
        {
            PackageFileItem f = (PackageFileItem)files[i];
            w.Write(f.name);
            w.Write(f.data.Length);
            w.Write(f.data);
        }
        w.Flush();
        // Closing the writer also closes os, so a stream passed in cannot be written to after
        // Save.
        w.Close();
    }

    /// <summary>
    /// 获取数据文件
    /// </summary>
    /// <returns></returns>
    public PackageFileItem[] GetFiles()
    {
        PackageFileItem[] fs = new PackageFileItem[files.Count];
        // The returned array is new, but its items are the same objects the package holds.
        files.CopyTo(fs);
        return fs;
    }

    /// <summary>
    /// 获取文件数
    /// </summary>
    /// <returns></returns>
    public int GetFileCount()
    {
        return files.Count;
    }

    /// <summary>
    /// 获取文件
    /// </summary>
    /// <param name="index">文件索引</param>
    public PackageFileItem GetFile(int index)
    {
        return (PackageFileItem)files[index];
    }

    /// <summary>
    /// 查找文件
    /// </summary>
    /// <param name="name">文件名</param>
    /// <returns>文件数据</returns>
    public byte[] FindFile(string name)
    {
        // Hashtable returns null for a missing key, so an unknown name gives null instead of
        // throwing.
        PackageFileItem f = (PackageFileItem)fileMap[name];
        if (f == null)
        {
            return null;
        }
        return f.data;
    }

    /// <summary>
    /// 增加文件
    /// </summary>
    /// <param name="name">文件名</param>
    /// <param name="data">文件数据</param>
    public void AddFile(string name,byte[] data)
    {
        if (fileMap.ContainsKey(name))
        {
            // An existing name keeps its list position and only has its data replaced.
            PackageFileItem f = (PackageFileItem)fileMap[name];
            f.data = data;
        }
        else
        {
            PackageFileItem f = new PackageFileItem();
            f.name = name;
            f.data = data;
            files.Add(f);
            fileMap[name] = f;
        }
    }

    /// <summary>
    /// 删除文件
    /// </summary>
    /// <param name="index">文件索引</param>
    public void RemoveFile(int index)
    {
        PackageFileItem f = (PackageFileItem)files[index];
        files.RemoveAt(index);
        fileMap.Remove(f.name);
    }

    /// <summary>
    /// 文件名
    /// </summary>
    public string name;

    /// <summary>
    /// 版本
    /// </summary>
    public int version;
    /// <summary>
    /// 文件
    /// </summary>
    protected ArrayList files;
    /// <summary>
    /// 文件索引
    /// </summary>
    protected Hashtable fileMap;
}
