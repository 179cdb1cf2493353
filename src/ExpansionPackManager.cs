/// <summary>
/// Downloads the expansion packs listed in the platform config (PlatformConfig.GetExpansionPackInfoList).
/// </summary>
public class ExpansionPackManager
{
    private static readonly ExpansionPackManager s_instance = new ExpansionPackManager();

    public static ExpansionPackManager Instance
    {
        get { return s_instance; }
    }

    /// <summary>
    /// Makes sure the instance exists.
    /// </summary>
    public void Touch()
    {
    }

    public string GetDownloadedDir()
    {
        throw new System.NotImplementedException("pending: [G]");
    }
}
