using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work on the main thread for code on other threads (GameUpdateManager reads
/// Application.internetReachability through it). EntryPoint calls Init on the main thread at
/// start: it remembers that thread and adds the hidden object whose Update runs the queued work
/// once a frame.
/// </summary>
public static class MainThreadTask
{
    private class Runner : MonoBehaviour
    {
        void Update()
        {
            RunQueued();
        }
    }

    private class Entry
    {
        public Action Task;
        public ManualResetEvent Done = new ManualResetEvent(false);
        public Exception Error;
    }

    private static readonly Queue<Entry> s_queue = new Queue<Entry>();
    private static int s_mainThreadId = -1;
    private static GameObject s_runnerObj;

    public static void Init()
    {
        s_mainThreadId = Thread.CurrentThread.ManagedThreadId;
        if (s_runnerObj == null)
        {
            s_runnerObj = new GameObject("MainThreadTask");
            s_runnerObj.AddComponent<Runner>();
            UnityEngine.Object.DontDestroyOnLoad(s_runnerObj);
        }
    }

    /// <summary>
    /// Runs task on the main thread and returns once it has finished; onFinished, when given, is
    /// called after it on the calling thread. Called on the main thread (or before Init) the task
    /// runs at once. An exception of the task is thrown again to the caller.
    /// </summary>
    public static void RunUntilFinish(Action task, Action onFinished)
    {
        if (s_mainThreadId == -1 || s_mainThreadId == Thread.CurrentThread.ManagedThreadId)
        {
            task();
        }
        else
        {
            Entry e = new Entry();
            e.Task = task;
            lock (s_queue)
            {
                s_queue.Enqueue(e);
            }
            e.Done.WaitOne();
            e.Done.Close();
            if (e.Error != null)
                throw new InvalidOperationException("MainThreadTask: the task failed", e.Error);
        }

        if (onFinished != null)
            onFinished();
    }

    private static void RunQueued()
    {
        while (true)
        {
            Entry e;
            lock (s_queue)
            {
                if (s_queue.Count == 0)
                    return;
                e = s_queue.Dequeue();
            }
            try
            {
                e.Task();
            }
            catch (Exception ex)
            {
                e.Error = ex;
            }
            e.Done.Set();
        }
    }
}
