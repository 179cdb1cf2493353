using System;
using System.IO;
using System.Text;

namespace AssetUtility
{
    /// <summary>
    /// Reads game files through the packed-file layer (AFileWrapper), at once or on one background
    /// thread with priorities. Asynchronous callbacks run on that thread and get null when the file
    /// cannot be read.
    /// </summary>
    public static class FileLoader
    {
        private static readonly object s_lock = new object();
        private static PrioritySingleThreadWorker s_worker;
        private static bool s_logEnabled;
        private static StringBuilder s_log = new StringBuilder();

        private static PrioritySingleThreadWorker Worker
        {
            get
            {
                lock (s_lock)
                {
                    if (s_worker == null)
                    {
                        s_worker = new PrioritySingleThreadWorker();
                    }
                    return s_worker;
                }
            }
        }

        public static Stream LoadFile(string path)
        {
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
            Worker.StartTask(() =>
            {
                Stream stream = LoadFile(path);
                if (onFinish != null)
                {
                    onFinish(stream);
                }
            }, priority);
        }

        public static void SetThreadPriority(System.Threading.ThreadPriority priority)
        {
            Worker.SetThreadPriority(priority);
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
