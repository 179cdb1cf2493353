using System;
using System.IO;
using System.Text;

namespace AssetUtility
{
    /// <summary>
    /// Reads game files through the packed-file layer (AFileWrapper), at once or on one background
    /// thread with priorities (0 first). A relative game path names a file below the asset folder
    /// (EntryPoint.AssetsPath) when one is there; other paths go to the file layer as given.
    /// Asynchronous callbacks run on the worker thread and get null when the file cannot be read.
    /// The worker thread runs only while reads are queued: it is stopped once the last queued read
    /// is done and started again for the next one, so an idle loader keeps no thread alive.
    /// </summary>
    public static class FileLoader
    {
        private static readonly object s_lock = new object();
        private static PrioritySingleThreadWorker s_worker;
        private static int s_pendingCount;
        private static System.Threading.ThreadPriority s_threadPriority = System.Threading.ThreadPriority.Normal;
        private static bool s_logEnabled;
        private static StringBuilder s_log = new StringBuilder();

        public static Stream LoadFile(string path)
        {
            path = ResolvePath(path);
            Log("LoadFile " + path);
            try
            {
                return AFileWrapper.af_OpenRead(path);
            }
            catch (IOException)
            {
                Log("failed " + path);
                return null;
            }
        }

        public static void PriorityAsyncLoadFile(string path, Action<Stream> onFinish, int priority)
        {
            // Resolved here, on the caller's thread, so the worker never reads EntryPoint.
            string filePath = ResolvePath(path);
            PrioritySingleThreadWorker worker;
            lock (s_lock)
            {
                if (s_worker == null)
                {
                    s_worker = new PrioritySingleThreadWorker();
                    s_worker.SetThreadPriority(s_threadPriority);
                }
                worker = s_worker;
                s_pendingCount++;
            }
            worker.StartTask(() =>
            {
                try
                {
                    Stream stream = LoadFile(filePath);
                    if (onFinish != null)
                    {
                        onFinish(stream);
                    }
                }
                finally
                {
                    lock (s_lock)
                    {
                        s_pendingCount--;
                        if (s_pendingCount == 0 && s_worker == worker)
                        {
                            worker.Stop();
                            s_worker = null;
                        }
                    }
                }
            }, priority);
        }

        public static void SetThreadPriority(System.Threading.ThreadPriority priority)
        {
            lock (s_lock)
            {
                s_threadPriority = priority;
                if (s_worker != null)
                {
                    s_worker.SetThreadPriority(priority);
                }
            }
        }

        public static void EnableLog(bool enabled)
        {
            lock (s_lock)
            {
                s_logEnabled = enabled;
            }
        }

        /// <summary>
        /// Returns the lines logged since the last call and clears them.
        /// </summary>
        public static string GetLog()
        {
            lock (s_lock)
            {
                string log = s_log.ToString();
                s_log.Length = 0;
                return log;
            }
        }

        private static string ResolvePath(string path)
        {
            if (string.IsNullOrEmpty(path) || path.StartsWith("assets://") || Path.IsPathRooted(path))
            {
                return path;
            }
            EntryPoint entry = EntryPoint.Instance;
            if (object.ReferenceEquals(entry, null) || string.IsNullOrEmpty(entry.AssetsPath))
            {
                return path;
            }
            string fullPath = Path.Combine(entry.AssetsPath, path);
            return File.Exists(fullPath) ? fullPath : path;
        }

        private static void Log(string line)
        {
            lock (s_lock)
            {
                if (s_logEnabled)
                {
                    s_log.AppendLine(line);
                }
            }
        }
    }
}
