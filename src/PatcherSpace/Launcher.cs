using System;

namespace PatcherSpace
{
    /// <summary>
    /// Program (package) installer: downloads LauncherConfig.packAddress into tempDir, checks
    /// packMd5 and starts the install. Runs in the background; callers poll isBusy.
    /// </summary>
    public class Launcher
    {
        public enum ErrorCode
        {
            OK = 0,
            Fail,
            NoSpace,
        }

        private static readonly Launcher s_instance = new Launcher();

        public static Launcher instance()
        {
            return s_instance;
        }

        public void init(LauncherConfig config)
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public void startInstall(Action<Exception> onException)
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public void ClearTempDir(int version, string dir)
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public void ClearTempDir(string dir)
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public bool isBusy()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public double getTotalProgress()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public string getStatusText()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public long getUpdateTotalSize()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public ErrorCode getErrorCode()
        {
            throw new System.NotImplementedException("pending: [G]");
        }
    }
}
