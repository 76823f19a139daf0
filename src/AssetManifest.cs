/// <summary>
/// Holds shared file-extension strings, plus a plain record of a file's name, version, size and
/// data, with a list for the split data segments.
/// </summary>
public class FILE_TYPE_EXTION
{
    public static string AB = ".assetbundle";
    public static string U3D = ".unity3d";
    public static string BIN = ".bytes";
}

public class BaseFileInfo
{
    public string mFileName;         //文件名
    public int mFileVer;				//版本号
    public int mFileSize;            //大小
    public byte[] mData;             //数据
    public System.Collections.ArrayList mDataSegList; //存放切割的data
    public BaseFileInfo(string _FileName, int _ver, int _FileSize)
    {
        mFileName = _FileName;
        mFileVer = _ver;
        mFileSize = _FileSize;
    }
};
