/// <summary>
/// Forwards asset paths from the EntryPoint singleton, and keeps two timestamps that IsJustResumed
/// compares against ECUtility.GetTime.
/// </summary>
public static class EntryPointParam
{
    public static string AssetsPath
    {
        get { return EntryPoint.Instance.AssetsPath; }
    }

    public static string BackupAssetsPath
    {
        get { return EntryPoint.Instance.BackupAssetsPath; }
    }
}

public static class EntryPointCache
{
    private static double m_lastUpdateTime; // 记录更新Entry的最近时间
    private static double m_lastResumeTime; // 记录最近恢复的时间

    public static double LastUpdateTime
    {
        get { return m_lastUpdateTime; }
        set { m_lastUpdateTime = value; }
    }

    public static double LastResumeTime
    {
        get { return m_lastResumeTime; }
        set { m_lastResumeTime = value; }
    }

    public static bool IsJustResumed()
    {
        var current = ECUtility.GetTime();
        // True within 4 of the last resume, or after more than 4 without an update. With current
        // 10 and resume 7 it returns true; with resume 0 and update 8 it returns false.
        return current - m_lastResumeTime < 4f || current - m_lastUpdateTime > 4f;
    }
}
