/*
 * Downloads the program package into a per-version folder of the temp directory on a background
 * thread, and reports progress, status and an error code through getters that take m_lock. init
 * stores the config and clears the results, and startInstall claims the busy flag and starts the
 * worker. Install keeps a file that already matches packMd5 and otherwise fetches it with
 * HttpFetch.GetFile. Status texts go through the config's string table when it has one. Callers
 * poll isBusy and read the error code once it turns false.
 */
using System;
using System.IO;
using System.Threading;
using Downloader;

namespace PatcherSpace
{
    /// <summary>
    /// Program (package) installer: downloads LauncherConfig.packAddress into
    /// {tempDir}/{targetVersion}/, checks packMd5 and leaves the package there for the system
    /// installer. Runs on a worker thread; callers poll isBusy.
    /// </summary>
    public class Launcher
    {
        /// <summary>
        /// NoSpace covers an IOError from HttpFetch.GetFile and any exception that
        /// HttpFetch.IsDiskFull recognizes; every other failure is Fail.
        /// </summary>
        public enum ErrorCode
        {
            OK = 0,
            Fail,
            NoSpace,
        }

        private static readonly Launcher s_instance = new Launcher();

        private readonly object m_lock = new object();
        private LauncherConfig m_config;
        /// <summary>
        /// Set under m_lock in startInstall and cleared by the worker; volatile so isBusy can read
        /// it without the lock.
        /// </summary>
        private volatile bool m_busy;
        private ErrorCode m_errorCode = ErrorCode.OK;
        private string m_statusText = string.Empty;
        private double m_progress;
        private long m_totalSize;

        public static Launcher instance()
        {
            return s_instance;
        }

        /// <summary>
        /// Resets progress, size, status and error for a new install; startInstall itself resets
        /// only the error code.
        /// </summary>
        public void init(LauncherConfig config)
        {
            lock (m_lock)
            {
                m_config = config;
                m_errorCode = ErrorCode.OK;
                m_statusText = string.Empty;
                m_progress = 0;
                m_totalSize = 0;
            }
        }

        public void startInstall(Action<Exception> onException)
        {
            lock (m_lock)
            {
                // The check and the set happen under one lock, so of two overlapping calls only
                // one starts a thread; the other throws on its own thread.
                if (m_busy)
                {
                    throw new InvalidOperationException("Launcher: an install is still running");
                }
                m_busy = true;
                m_errorCode = ErrorCode.OK;
            }
            Thread thread = new Thread(() =>
            {
                try
                {
                    Install();
                }
                catch (Exception e)
                {
                    // Any exception from Install ends here, such as UriFormatException for a
                    // relative packAddress; onException then runs on the worker thread.
                    SetResult(HttpFetch.IsDiskFull(e) ? ErrorCode.NoSpace : ErrorCode.Fail, "update failed");
                    if (onException != null)
                    {
                        onException(e);
                    }
                }
                finally
                {
                    // Cleared last, after the result is stored, so a caller that sees isBusy false
                    // reads the final error code and status.
                    m_busy = false;
                }
            });
            thread.IsBackground = true;
            thread.Name = "Launcher";
            thread.Start();
        }

        private void Install()
        {
            LauncherConfig config = m_config;
            if (string.IsNullOrEmpty(config.packAddress))
            {
                SetResult(ErrorCode.Fail, "update failed");
                return;
            }
            string name = Path.GetFileName(new Uri(config.packAddress).AbsolutePath);
            if (string.IsNullOrEmpty(name))
            {
                name = "package";
            }
            // With tempDir /tmp/pk and targetVersion 12 this is /tmp/pk/12/game.apk, inside the
            // folder that ClearTempDir(12, /tmp/pk) keeps; GetFile creates the folder.
            string path = Path.Combine(config.tempDir, config.targetVersion.ToString(), name);
            SetStatus("downloading installer");

            // A package of this version already downloaded and intact is kept.
            if (!(File.Exists(path) && !string.IsNullOrEmpty(config.packMd5)
                  && string.Equals(HttpFetch.FileMd5(path), config.packMd5.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                string error;
                DownloadTaskErrorCode code = HttpFetch.GetFile(config.packAddress, path, config.packMd5, (read, length) =>
                {
                    lock (m_lock)
                    {
                        // Without a Content-Length, length is -1, so the total follows the bytes
                        // read and progress stays at 1. With length 2000 and 500 bytes read,
                        // progress is 0.25. GetFile calls this only after a non-empty read, so
                        // read is never 0 here.
                        m_totalSize = Math.Max(length, read);
                        m_progress = (double)read / m_totalSize;
                    }
                }, out error);
                if (code != DownloadTaskErrorCode.Success)
                {
                    UnityEngine.Debug.LogWarning("Launcher: " + code + ": " + error);
                    // GetFile returns IOError for a full disk, refused access or a failed move,
                    // and all of these are reported as NoSpace; NetworkError and Md5Dismatch
                    // become Fail.
                    SetResult(code == DownloadTaskErrorCode.IOError ? ErrorCode.NoSpace : ErrorCode.Fail,
                        code == DownloadTaskErrorCode.IOError ? "no disk space" : "update failed");
                    return;
                }
            }
            lock (m_lock)
            {
                // Reached both after a download and when the kept file matched, so size and
                // progress describe the file on disk.
                m_totalSize = new FileInfo(path).Length;
                m_progress = 1;
            }
            UnityEngine.Debug.Log("Launcher: package " + path + " ready to install (version " + config.targetVersion + ")");
            // The error code stays OK; nothing here starts the installation.
            SetStatus("waiting for finish install");
        }

        private void SetStatus(string origin)
        {
            lock (m_lock)
            {
                // origin is a key into the string table; without a table the key itself becomes
                // the status.
                m_statusText = m_config.stringTable != null ? m_config.stringTable[origin] : origin;
            }
        }

        private void SetResult(ErrorCode code, string statusOrigin)
        {
            lock (m_lock)
            {
                m_errorCode = code;
            }
            SetStatus(statusOrigin);
        }

        /// <summary>
        /// Empties dir but for the folder of version (a download of that version is kept).
        /// </summary>
        public void ClearTempDir(int version, string dir)
        {
            // Only direct subfolders named exactly version.ToString() are kept. For example,
            // version 12 keeps dir/12 and tries to remove dir/11 and each loose file.
            if (!Directory.Exists(dir))
            {
                return;
            }
            string keep = version.ToString();
            foreach (string sub in Directory.GetDirectories(dir))
            {
                if (Path.GetFileName(sub) != keep)
                {
                    TryDeleteDir(sub);
                }
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                HttpFetch.TryDelete(file);
            }
        }

        /// <summary>
        /// Removes dir and everything in it.
        /// </summary>
        public void ClearTempDir(string dir)
        {
            TryDeleteDir(dir);
        }

        private static void TryDeleteDir(string dir)
        {
            try
            {
                if (Directory.Exists(dir))
                {
                    // Deletes recursively. IO and access errors are logged rather than thrown, so
                    // ClearTempDir goes on with the other entries.
                    Directory.Delete(dir, true);
                }
            }
            catch (IOException e)
            {
                UnityEngine.Debug.LogWarning("Launcher: cannot remove " + dir + ": " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                UnityEngine.Debug.LogWarning("Launcher: cannot remove " + dir + ": " + e.Message);
            }
        }

        public bool isBusy()
        {
            // Read without m_lock; the volatile field makes the worker's final clearing visible
            // here.
            return m_busy;
        }

        public double getTotalProgress()
        {
            lock (m_lock) { return m_progress; }
        }

        public string getStatusText()
        {
            lock (m_lock) { return m_statusText; }
        }

        public long getUpdateTotalSize()
        {
            lock (m_lock) { return m_totalSize; }
        }

        public ErrorCode getErrorCode()
        {
            lock (m_lock) { return m_errorCode; }
        }
    }
}
