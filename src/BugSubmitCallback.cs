/// <summary>
/// Callback contract for a bug-report submission: start, byte progress, completion, or an integer
/// error code.
/// </summary>
public interface BugSubmitCallback
{
	void onStart();

	void onProgress(long finishedBytes, long totalBytes);

	void onFinished();

	void onFailed(int errCode);
}
