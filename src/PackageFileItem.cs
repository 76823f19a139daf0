/// <summary>
/// 数据文件项
/// </summary>
public class PackageFileItem
{
    public PackageFileItem()
    {
    }

    /// <summary>
    /// 文件名
    /// </summary>
    public string name;
    /// <summary>
    /// 文件数据
    /// </summary>
    public byte[] data;
}
