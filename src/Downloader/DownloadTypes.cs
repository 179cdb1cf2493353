/*
 * Progress-event signature, plus the error codes and lifecycle states that a download task can
 * hold.
 */
namespace Downloader
{
	public delegate void DownloadProgressHandler(object sender, DownloadEventArgs e);

	public enum DownloadTaskErrorCode
	{
		Success = 0,
		NetworkError = 1,
		IOError = 2,
		Md5Dismatch = 3
	}

	public enum DownloadTaskStatus
	{
		Paused = 0,
		Waiting = 1,
		Downloading = 2,
		Finished = 3,
		Failed = 4
	}
}
