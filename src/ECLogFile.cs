/// <summary>
/// The client's log file. EntryPoint touches it at start, once the paths are set up.
/// </summary>
public static class ECLogFile
{
    /// <summary>
    /// Makes sure the class is loaded. The client keeps no log file of its own yet, so there is
    /// nothing more to do.
    /// </summary>
    public static void Touch()
    {
    }
}
