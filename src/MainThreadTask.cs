using System;

/// <summary>
/// Runs work on the main thread for code on other threads (GameUpdateManager reads
/// Application.internetReachability through it). EntryPoint calls Init on the main thread at
/// start.
/// </summary>
public static class MainThreadTask
{
    public static void Init()
    {
        throw new System.NotImplementedException("pending: [D]");
    }

    /// <summary>
    /// Runs task on the main thread and returns once it has finished; onFinished, when given, is
    /// called after it.
    /// </summary>
    public static void RunUntilFinish(Action task, Action onFinished)
    {
        throw new System.NotImplementedException("pending: [D]");
    }
}
