/*
 * Brings local game resources up to the server's version in stages that run one at a time on a
 * background thread. setup stores the config and loads the string table. startInitResource creates
 * the folders and settles the local version, and startExpansionPackUpdate fetches missing
 * expansion packs. startAutoUpdate loads the version list, builds a patch chain, then downloads
 * and unzips each package. Every stage goes through Start, which refuses to begin while another
 * stage runs and resets the shared results under m_lock. Worker code records outcomes through
 * SetStatus, Fail, Cancel and FinishedUpToDate, and callers read them through the getters once
 * isBusy turns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Threading;
using Downloader;

namespace PatcherSpace
{
    /// <summary>
    /// Resource patcher: checks the resource version list, downloads patches and expansion packs
    /// into the resource and cache paths. Stages run on a worker thread; callers poll isBusy and the
    /// progress getters every frame. The list format and the addresses are in PatchList. The local
    /// resource version is kept in {resourcePath}/patcher/resource_version.xml (root @value).
    /// </summary>
    public class Patcher
    {
        /// <summary>
        /// A minimumVersion below 0 means there is no minimum. A non-empty newVersionFromDirInfo is
        /// used as the version list text instead of downloading it. packext may carry a leading
        /// dot, which PatchList drops.
        /// </summary>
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

        /// <summary>
        /// A version number in which -1 marks invalid; versions are compared by ver alone.
        /// </summary>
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
                // Surrounding spaces are allowed: " 42 " gives 42, while null, "4.2" or "v42" give
                // -1.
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
            /// <summary>A downloaded package was bad and was deleted: run the stages again.</summary>
            Restart,
            NetworkError,
            FileError,
            VersionError,
        }

        public enum UpdateStage
        {
            None = 0,
            InitResource,
            ExpansionPack,
            CheckVersion,
            Update,
            Finished,
        }

        public enum BIEventID
        {
            Event_UpdateStart = 1,
        }

        /// <summary>
        /// Relative to resourcePath, or to EntryPoint.Instance.AssetsPath before setup.
        /// </summary>
        private const string LocalVersionFile = "patcher/resource_version.xml";
        // How often a bad package may send the stages round again before it is an error.
        private const int MaxRestarts = 2;

        private static readonly Patcher s_instance = new Patcher();

        /// <summary>
        /// m_lock guards every result field below; m_busy is volatile instead, so isBusy can read
        /// it without the lock.
        /// </summary>
        private readonly object m_lock = new object();
        private PatcherConfig m_config;
        /// <summary>
        /// Before setup, the local version is read from AssetsPath and defaults to 0.
        /// </summary>
        private bool m_hasConfig;
        private StringTable m_stringTable = new StringTable();
        private Thread m_thread;
        private volatile bool m_busy;
        private ErrorCode m_errorCode = ErrorCode.None;
        private string m_statusText = string.Empty;
        private string m_errorText = string.Empty;
        private double m_progress;
        private long m_totalSize;
        private UpdateStage m_stage = UpdateStage.None;
        private VersionInfo m_localVersion = VersionInfo.MakeInvalid();
        private VersionInfo m_serverVersion = VersionInfo.MakeInvalid();
        /// <summary>
        /// Reset only in setup, not per stage. After one setup, at most two bad packages send
        /// startAutoUpdate round again; the third mismatch is reported as NetworkError.
        /// </summary>
        private int m_restarts;

        public static Patcher instance()
        {
            return s_instance;
        }

        /// <summary>
        /// Replaces the config and clears all results, including the restart count;
        /// resBaseRelativePath is only logged.
        /// </summary>
        public void setup(PatcherConfig config, string resBaseRelativePath)
        {
            lock (m_lock)
            {
                m_config = config;
                m_hasConfig = true;
                m_stringTable = new StringTable();
                // A leading byte order mark is stripped before the string table text is loaded,
                // and a null content loads an empty table.
                m_stringTable.LoadText((config.stringTableContent ?? string.Empty).TrimStart('\ufeff'));
                m_errorCode = ErrorCode.None;
                m_statusText = string.Empty;
                m_errorText = string.Empty;
                m_progress = 0;
                m_totalSize = 0;
                m_stage = UpdateStage.None;
                m_restarts = 0;
                m_localVersion = VersionInfo.MakeInvalid();
                m_serverVersion = VersionInfo.MakeInvalid();
            }
            UnityEngine.Debug.Log("Patcher setup: resource " + config.resourcePath + ", res base " + config.resBasePath
                + " (" + resBaseRelativePath + ") version " + config.resBaseVersion.ver);
        }

        /// <summary>
        /// Makes the resource and cache folders and settles the local version: the one recorded
        /// in the resource path, or the res base version shipped with the program when that is newer.
        /// </summary>
        public void startInitResource(Action<Exception> onException)
        {
            Start(UpdateStage.InitResource, onException, () =>
            {
                SetStatus("initializing resource");
                Directory.CreateDirectory(m_config.resourcePath);
                Directory.CreateDirectory(m_config.cachePath);
                // A missing obb file is only logged, and the stage still succeeds.
                if (!string.IsNullOrEmpty(m_config.obbPath) && !File.Exists(m_config.obbPath))
                {
                    UnityEngine.Debug.LogWarning("Patcher: no obb at " + m_config.obbPath);
                }
                VersionInfo local = loadLocalVersion();
                // The res base wins when it is newer. A record of 3 with a shipped version of 5
                // writes 5 to the record, while a record of 7 stays 7.
                if (local.ver < m_config.resBaseVersion.ver)
                {
                    local = m_config.resBaseVersion;
                    SaveLocalVersion(local);
                }
                lock (m_lock)
                {
                    m_localVersion = local;
                    m_progress = 1;
                }
            });
        }

        /// <summary>
        /// Downloads the expansion packs of the platform config that are not on disk yet.
        /// </summary>
        public void startExpansionPackUpdate(Action<Exception> onException)
        {
            // The pack list is read on the calling thread, before the worker starts.
            ExpansionPackInfo[] packs = PlatformConfig.GetExpansionPackInfoList();
            Start(UpdateStage.ExpansionPack, onException, () =>
            {
                SetStatus("checking expansion packs");
                string error;
                bool ok = ExpansionPackManager.Instance.DownloadMissing(packs, (done, total) =>
                {
                    lock (m_lock)
                    {
                        // Progress is done over total, and a total of 0 counts as complete; the
                        // status switches to downloading only while packs remain.
                        m_progress = total > 0 ? (double)done / total : 1;
                        if (done < total)
                        {
                            m_statusText = m_stringTable["downloading expansion packs"];
                        }
                    }
                }, out error);
                if (!ok)
                {
                    // Any failure of DownloadMissing is reported as NetworkError with its error
                    // text.
                    Fail(ErrorCode.NetworkError, error);
                    return;
                }
                lock (m_lock)
                {
                    m_progress = 1;
                    m_totalSize = 0;
                }
            });
        }

        /// <summary>
        /// Reads the version list (from the dir server, else from the update server), downloads
        /// the packages from the local version to the newest one and unpacks each into the resource
        /// path, raising the local version after each.
        /// </summary>
        public void startAutoUpdate(Action<Exception> onException)
        {
            // The stage shows CheckVersion until a download is confirmed, then Update.
            Start(UpdateStage.CheckVersion, onException, () =>
            {
                SetStatus("checking resource version");
                List<string> bases = PatchList.BaseAddresses(m_config.address, m_config.backup_address, m_config.backup_ip);
                // A null list means LoadPatchList has already recorded NetworkError or
                // VersionError.
                PatchList list = LoadPatchList(bases);
                if (list == null)
                {
                    return;
                }
                // Read from the record on disk rather than from m_localVersion.
                VersionInfo local = loadLocalVersion();
                lock (m_lock)
                {
                    m_localVersion = local;
                    m_serverVersion = new VersionInfo(list.newestVersion);
                }
                // A local version at or above the newest counts as up to date, for example local
                // 10 with newest 8. The minimum is still checked, and when it is unmet, Finished
                // is not set.
                if (local.ver >= list.newestVersion)
                {
                    CheckMinimum(local);
                    if (m_errorCode == ErrorCode.None)
                    {
                        FinishedUpToDate();
                    }
                    return;
                }

                // ChainFrom returns null when some version on the way has no package leaving it,
                // for example local 4 with packages only from 3 and from 5.
                List<PatchList.Patch> chain = list.ChainFrom(local.ver);
                if (chain == null)
                {
                    Fail(ErrorCode.VersionError, "no patch from resource version " + local.ver + " to " + list.newestVersion);
                    return;
                }
                // The total comes from the sizes in the list, not from the server, and feeds both
                // the confirmation text and the progress.
                long total = 0;
                foreach (PatchList.Patch p in chain)
                {
                    total += p.size;
                }
                // A declined download leaves Cancel, but CheckMinimum then replaces it with
                // VersionError when the local version is below the minimum.
                if (!ConfirmDownload(total))
                {
                    CheckMinimum(local);
                    return;
                }
                lock (m_lock)
                {
                    m_stage = UpdateStage.Update;
                    m_totalSize = total;
                    m_progress = 0;
                }

                // doneBefore sums the listed sizes of the packages already applied, so progress
                // runs across the whole chain.
                long doneBefore = 0;
                foreach (PatchList.Patch p in chain)
                {
                    // ApplyPatch has already recorded the error, and versions reached by earlier
                    // packages stay saved.
                    if (!ApplyPatch(bases, p, doneBefore, total))
                    {
                        return;
                    }
                    doneBefore += p.size;
                    // Saved after each package, so an interrupted run resumes from p.to rather
                    // than from the start.
                    SaveLocalVersion(new VersionInfo(p.to));
                    lock (m_lock)
                    {
                        m_localVersion = new VersionInfo(p.to);
                    }
                }
                // The minimum is checked against the newest version, which the chain has now
                // reached.
                CheckMinimum(new VersionInfo(list.newestVersion));
                if (m_errorCode == ErrorCode.None)
                {
                    lock (m_lock)
                    {
                        m_progress = 1;
                        m_stage = UpdateStage.Finished;
                        m_statusText = m_stringTable["resource update finished"];
                    }
                }
            });
        }

        public bool isBusy()
        {
            return m_busy;
        }

        public ErrorCode getErrorCode()
        {
            lock (m_lock) { return m_errorCode; }
        }

        public VersionInfo getLocalVersion()
        {
            lock (m_lock) { return m_localVersion; }
        }

        public VersionInfo getServerVersion()
        {
            lock (m_lock) { return m_serverVersion; }
        }

        /// <summary>
        /// The version recorded in the resource path (AssetsPath before setup); the res base
        /// version (0 before setup) when none is recorded or the record cannot be read.
        /// </summary>
        public VersionInfo loadLocalVersion()
        {
            // A missing file, an unreadable or malformed record, a missing attribute or a value
            // below 0 all fall back to the res base version. A valid record older than the res
            // base is returned as it is, and startInitResource raises it.
            string path = LocalVersionPath();
            VersionInfo resBase = m_hasConfig ? m_config.resBaseVersion : new VersionInfo(0);
            try
            {
                if (path == null || !File.Exists(path))
                {
                    return resBase;
                }
                SecurityElement e = Mono.Xml.MonoSecurityElement.FromString(File.ReadAllText(path));
                VersionInfo v = VersionInfo.FromString(e.Attribute("value"));
                return v.ver < 0 ? resBase : v;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("Patcher: cannot read " + path + ": " + e.Message);
                return resBase;
            }
        }

        public double getTotalProgress()
        {
            lock (m_lock) { return m_progress; }
        }

        public string getStatusText()
        {
            lock (m_lock) { return m_statusText; }
        }

        public string getErrorText()
        {
            lock (m_lock) { return m_errorText; }
        }

        public long getUpdateTotalSize()
        {
            lock (m_lock) { return m_totalSize; }
        }

        public UpdateStage getUpdateStage()
        {
            lock (m_lock) { return m_stage; }
        }

        // Runs work on the worker thread as one stage. An exception ends the stage with FileError
        // and goes to onException.
        private void Start(UpdateStage stage, Action<Exception> onException, Action work)
        {
            lock (m_lock)
            {
                // Checked and set under one lock, so of two overlapping calls only one starts a
                // thread; the other throws on the caller's thread.
                if (m_busy)
                {
                    throw new InvalidOperationException("Patcher: a stage is still running");
                }
                m_busy = true;
                m_stage = stage;
                // Results are cleared for every stage, but the local and server versions and the
                // restart count are kept.
                m_errorCode = ErrorCode.None;
                m_errorText = string.Empty;
                m_progress = 0;
                m_totalSize = 0;
            }
            m_thread = new Thread(() =>
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    // Zip errors, a package entry outside the resource path and a failed write of
                    // the version record all end up here as FileError; onException then runs on
                    // the worker thread.
                    Fail(ErrorCode.FileError, e.Message);
                    if (onException != null)
                    {
                        onException(e);
                    }
                }
                finally
                {
                    // Cleared last, so a caller that sees isBusy false reads the stage's final
                    // results.
                    m_busy = false;
                }
            });
            m_thread.IsBackground = true;
            m_thread.Name = "Patcher " + stage;
            m_thread.Start();
        }

        private void SetStatus(string origin)
        {
            lock (m_lock)
            {
                m_statusText = m_stringTable[origin];
            }
        }

        private void Fail(ErrorCode code, string error)
        {
            UnityEngine.Debug.LogWarning("Patcher: " + code + ": " + error);
            lock (m_lock)
            {
                m_errorCode = code;
                m_errorText = error ?? string.Empty;
                // Only NetworkError shows the download message; Restart, FileError and
                // VersionError show the update message.
                m_statusText = m_stringTable[code == ErrorCode.NetworkError ? "resource download failed" : "resource update failed"];
            }
        }

        private void FinishedUpToDate()
        {
            lock (m_lock)
            {
                m_progress = 1;
                m_totalSize = 0;
                m_stage = UpdateStage.Finished;
                m_statusText = m_stringTable["resource is up to date"];
            }
        }

        // The program needs at least the minimum resource version the server gave.
        private void CheckMinimum(VersionInfo reached)
        {
            // With a minimum of 7, reaching 6 fails with VersionError and reaching 7 passes.
            if (m_config.minimumVersion.ver >= 0 && reached.ver < m_config.minimumVersion.ver)
            {
                Fail(ErrorCode.VersionError, "resource version " + reached.ver + " is below the minimum " + m_config.minimumVersion.ver);
            }
        }

        private PatchList LoadPatchList(List<string> bases)
        {
            // Dir server text is used when it is not empty. Otherwise each base address is tried
            // in order, and the first successful download wins.
            string text = m_config.newVersionFromDirInfo;
            string lastError = "no update address";
            if (string.IsNullOrEmpty(text))
            {
                // Set to null so that an empty dir server text with no successful fetch ends as
                // NetworkError instead of being parsed; with no bases, the error stays no update
                // address.
                text = null;
                foreach (string b in bases)
                {
                    try
                    {
                        text = HttpFetch.GetText(PatchList.VersionListUrl(b, m_config.project));
                        break;
                    }
                    catch (Exception e)
                    {
                        lastError = PatchList.VersionListUrl(b, m_config.project) + ": " + e.Message;
                    }
                }
                if (text == null)
                {
                    Fail(ErrorCode.NetworkError, lastError);
                    return null;
                }
            }
            try
            {
                // A bad line gives VersionError. A number too large for its type throws
                // OverflowException, which is not caught here and ends the stage through Start as
                // FileError.
                return PatchList.Parse(text);
            }
            catch (FormatException e)
            {
                Fail(ErrorCode.VersionError, e.Message);
                return null;
            }
        }

        // On a carrier network the user is asked once (GameUpdateManager keeps the answer); no
        // means Cancel.
        private bool ConfirmDownload(long total)
        {
            bool canDownload;
            // When no question is needed, the answer GameUpdateManager returns decides at once.
            if (!GameUpdateManager.Instance.NeedConfirmWirelessDownloading(out canDownload))
            {
                if (!canDownload)
                {
                    Cancel();
                }
                return canDownload;
            }
            // The worker blocks on answered until the message box callback records the answer and
            // sets it. A null box sets it at once with yes still false, which cancels.
            ManualResetEvent answered = new ManualResetEvent(false);
            bool yes = false;
            MainThreadTask.RunUntilFinish(() =>
            {
                // total is the byte count from the list, inserted into the text unformatted.
                UIPanelUpdateMessageBox box = UpdateMessageBox.Show(
                    string.Format(m_stringTable["download {0} of resources via wireless network?"], total),
                    UpdateMessageBox.MessageBoxType.YES_NO,
                    result => { yes = result == UpdateMessageBox.MessageBoxResult.YES; answered.Set(); });
                if (box == null)
                {
                    answered.Set();
                }
            }, null);
            answered.WaitOne();
            // The answer is stored even when it came from a null box.
            GameUpdateManager.Instance.SetConfirmWirelessDownloadingResult(yes);
            if (!yes)
            {
                Cancel();
            }
            return yes;
        }

        private void Cancel()
        {
            lock (m_lock)
            {
                m_errorCode = ErrorCode.Cancel;
                m_statusText = m_stringTable["resource update canceled"];
            }
        }

        // Downloads one package into the cache (trying each base address), checks it and unpacks it
        // into the resource path. A bad package asks for a restart (at most MaxRestarts times).
        private bool ApplyPatch(List<string> bases, PatchList.Patch p, long doneBefore, long total)
        {
            // One cache file per package, named patch_FROM_TO plus packext, is reused for every
            // base address, and GetFile replaces it.
            string file = Path.Combine(m_config.cachePath, PatchList.PackageFileName(p, m_config.packext));
            string error = "no update address";
            DownloadTaskErrorCode code = DownloadTaskErrorCode.NetworkError;
            SetStatus("downloading resource");
            foreach (string b in bases)
            {
                code = HttpFetch.GetFile(PatchList.PackageUrl(b, m_config.project, p, m_config.packext), file, p.md5, (read, length) =>
                {
                    lock (m_lock)
                    {
                        // Math.Min caps each package at its listed size. For example, with sizes
                        // 100 and 300 and 150 bytes read of the second, progress is (100 + 150) /
                        // 400 = 0.625.
                        m_progress = total > 0 ? Math.Min(1.0, (double)(doneBefore + Math.Min(read, p.size)) / total) : 1;
                    }
                }, out error);
                // Success or IOError stops the loop, since a disk problem would repeat with any
                // server. NetworkError and Md5Dismatch move on to the next base, and code and
                // error keep the last attempt's values.
                if (code == DownloadTaskErrorCode.Success || code == DownloadTaskErrorCode.IOError)
                {
                    break;
                }
            }
            // Only a mismatch from the last base tried can ask for a restart.
            if (code == DownloadTaskErrorCode.Md5Dismatch && m_restarts < MaxRestarts)
            {
                m_restarts++;
                Fail(ErrorCode.Restart, error);
                return false;
            }
            if (code != DownloadTaskErrorCode.Success)
            {
                // IOError becomes FileError; network errors and a mismatch past the restart limit
                // become NetworkError.
                Fail(code == DownloadTaskErrorCode.IOError ? ErrorCode.FileError : ErrorCode.NetworkError, error);
                return false;
            }

            SetStatus("extracting resource");
            string root = Path.GetFullPath(m_config.resourcePath);
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string dest = Path.GetFullPath(Path.Combine(root, entry.FullName));
                    // Every entry must resolve under root plus a separator. An entry named ../x
                    // resolves outside the root and stops the stage with FileError, leaving
                    // earlier entries extracted.
                    if (!dest.StartsWith(root + Path.DirectorySeparatorChar))
                    {
                        throw new IOException("package entry outside the resource path: " + entry.FullName);
                    }
                    // Names ending in a slash are folder entries and are only created.
                    if (entry.FullName.EndsWith("/"))
                    {
                        Directory.CreateDirectory(dest);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                    // Existing resource files are overwritten.
                    entry.ExtractToFile(dest, true);
                }
            }
            // The package is removed only after every entry is extracted. After an exception it
            // stays in the cache, and GetFile replaces it next time.
            HttpFetch.TryDelete(file);
            return true;
        }

        private string LocalVersionPath()
        {
            // Before setup, the path comes from EntryPoint.Instance.AssetsPath; the result is null
            // when neither gives a path.
            string resourcePath = m_hasConfig ? m_config.resourcePath : (EntryPoint.Instance != null ? EntryPoint.Instance.AssetsPath : null);
            return string.IsNullOrEmpty(resourcePath) ? null : Path.Combine(resourcePath, LocalVersionFile);
        }

        private void SaveLocalVersion(VersionInfo v)
        {
            string path = LocalVersionPath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Writes the form that loadLocalVersion reads back, for example <version value="12"/>,
            // replacing the whole file.
            File.WriteAllText(path, "<version value=\"" + v.ver + "\"/>");
        }
    }
}
