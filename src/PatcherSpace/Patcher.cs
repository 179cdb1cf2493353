using System;

namespace PatcherSpace
{
    /// <summary>
    /// Resource patcher: checks the resource version list, downloads patches and expansion packs
    /// into the resource and cache paths. Stages run in the background; callers poll isBusy and the
    /// progress getters every frame.
    /// </summary>
    public class Patcher
    {
        public struct PatcherConfig
        {
            public VersionInfo minimumVersion;
            public VersionInfo resBaseVersion;
            public string resourcePath;
            public string resBasePath;
            public string obbPath;
            public string cachePath;
            public string stringTableContent;
            public string packext;
            public string project;
            public string address;
            public string backup_address;
            public string backup_ip;
            public string newVersionFromDirInfo;
            public bool isEvaluation;
        }

        public struct VersionInfo
        {
            public int ver;

            public VersionInfo(int ver)
            {
                this.ver = ver;
            }

            public static VersionInfo MakeInvalid()
            {
                return new VersionInfo(-1);
            }

            /// <summary>
            /// Parses a decimal version number; anything else gives the invalid version.
            /// </summary>
            public static VersionInfo FromString(string str)
            {
                int ver;
                if (str != null && int.TryParse(str.Trim(), out ver))
                {
                    return new VersionInfo(ver);
                }
                return MakeInvalid();
            }
        }

        public enum ErrorCode
        {
            None = 0,
            Cancel,
            Restart,
        }

        public enum UpdateStage
        {
            None = 0,
            Update,
        }

        public enum BIEventID
        {
            Event_UpdateStart = 1,
        }

        private static readonly Patcher s_instance = new Patcher();

        public static Patcher instance()
        {
            return s_instance;
        }

        public void setup(PatcherConfig config, string resBaseRelativePath)
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public void startInitResource(Action<Exception> onException)
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public void startExpansionPackUpdate(Action<Exception> onException)
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public void startAutoUpdate(Action<Exception> onException)
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public bool isBusy()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public ErrorCode getErrorCode()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public VersionInfo getLocalVersion()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public VersionInfo getServerVersion()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public VersionInfo loadLocalVersion()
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

        public string getErrorText()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public long getUpdateTotalSize()
        {
            throw new System.NotImplementedException("pending: [G]");
        }

        public UpdateStage getUpdateStage()
        {
            throw new System.NotImplementedException("pending: [G]");
        }
    }
}
