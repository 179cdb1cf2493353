namespace Downloader
{
    /// <summary>
    /// Argument of DownloadProgressHandler; nothing in the client raises it.
    /// </summary>
    public class DownloadEventArgs : System.EventArgs
    {
    }
}
