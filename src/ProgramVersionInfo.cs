//===============================================================================================================
public struct ProgramVersionInfo
{
    public readonly int version;
    public readonly string descriptionName;           //服务器内部的名称或在下载目录中的目录名称
    public readonly string descriptionContent;

    /// <summary>
    /// The fields are readonly and only this constructor sets them. It stores desc as
    /// descriptionName and showContent as descriptionContent.
    /// </summary>
    public ProgramVersionInfo(int version, string desc, string showContent)
    {
        this.version = version;
        this.descriptionName = desc;
        this.descriptionContent = showContent;
    }
}
