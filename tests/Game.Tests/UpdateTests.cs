/*
 * Runs the game's start-up update end to end against a directory server and an update server on
 * loopback ports, checking what reaches Lua, what gets downloaded and which screens appear. Each
 * test copies Data/Update into its own temp folder, points the version file and a debug config at
 * the servers' chosen ports, and boots the game with updating on. Helpers then drive frames until
 * a condition holds and click through the update dialogs. Error and exception logs are collected
 * so that tests which should succeed can assert that none appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The update at start (NoUpdate=false) against the dir server and update server stand-ins on
    /// free loopback ports: dir info, program version check, resource patching, the update screens,
    /// OBB and the store update, and the error paths. Data: Data/Update (dir/ for the dir server,
    /// files/ for the update server), copied to a temp folder per test.
    /// </summary>
    [Collection("Game")]
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// Unique temp folder per test instance; the dir/ and files/ subfolders are served by the
        /// two servers, and assets/ receives downloads and patched files.
        /// </summary>
        private readonly string m_root;
        private readonly string m_assets;
        /// <summary>
        /// Not readonly because the directory-server-down test stops it and starts a new server on
        /// the same port.
        /// </summary>
        private DirServer m_dirServer;
        private readonly UpdateServer m_updateServer;
        private readonly List<string> m_log = new List<string>();
        /// <summary>
        /// Log text with its stack trace, kept only for errors and exceptions other than the
        /// missing splash picture.
        /// </summary>
        private readonly List<string> m_errors = new List<string>();

        public UpdateTests()
        {
            // A fresh Guid-named folder keeps one test's edited data and downloads from reaching
            // the next.
            m_root = Path.Combine(Path.GetTempPath(), "update-tests-" + Guid.NewGuid().ToString("N"));
            m_assets = Path.Combine(m_root, "assets");
            string data = Path.Combine(GameHost.RepoRoot, "tests", "Game.Tests", "Data", "Update");
            foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
            {
                string dest = Path.Combine(m_root, Path.GetRelativePath(data, file));
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(file, dest);
            }
            // Port 0 lets the OS pick a free port, which is read back from Port. The update server
            // must start first because its port is written into the version file on the next line.
            m_updateServer = UpdateServer.Start(0, Path.Combine(m_root, "files"));
            m_dirServer = DirServer.Start(0, Path.Combine(m_root, "dir"));
            // The copied version file points at a fixed 7200 address, so it is rewritten to the
            // port actually in use.
            EditVersion(x => x.Replace("http://127.0.0.1:7200", "http://127.0.0.1:" + m_updateServer.Port));

            // The dir server address comes from all_platform_config.xml, read through the debug
            // folder {AssetsPath}/StreamingAssets before the shipped one.
            string config = File.ReadAllText(Path.Combine(GameHost.RepoRoot, "Assets", "StreamingAssets", "config", "all_platform_config.xml"));
            string debugConfig = Path.Combine(m_assets, "StreamingAssets", "config", "all_platform_config.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(debugConfig));
            // The port in the debug config is swapped the same way, so the game dials this test's
            // directory server.
            File.WriteAllText(debugConfig, config.Replace("port=\"7100\"", "port=\"" + m_dirServer.Port + "\""));
            // PlatformConfig keeps the config it read for the life of the process.
            typeof(PlatformConfig).GetField("m_allConfig", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            // CallLog is static and so outlives test instances; clearing it lets the OBB test see
            // only its own Android calls.
            AndroidJavaObject.CallLog.Clear();
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            // Unsubscribing stops later tests' logs from reaching this instance's lists.
            Application.logMessageReceived -= OnLog;
            // Restores the platform that the low-end memory test switches to LinuxPlayer.
            Application.platform = RuntimePlatform.Android;
            m_dirServer.Stop();
            m_updateServer.Stop();
            // An IOException during deletion is ignored, so the temp folder is left in place when
            // files are still locked.
            try { Directory.Delete(m_root, true); } catch (IOException) { }
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            // Access to the lists is locked, so log messages arriving from more than one thread
            // don't corrupt them.
            lock (m_log)
            {
                m_log.Add(condition);
                // logo2 is the splash screen's picture, which the tree does not ship
                if ((type == LogType.Error || type == LogType.Exception) && condition != "logo2.png")
                    m_errors.Add(condition + "\n" + stackTrace);
            }
        }

        private void EditVersion(Func<string, string> edit)
        {
            // The version file served by the directory server; each edit reads, transforms and
            // rewrites it before the game fetches it.
            string path = Path.Combine(m_root, "dir", DirServer.VersionFile);
            File.WriteAllText(path, edit(File.ReadAllText(path)));
        }

        private EntryPoint Boot(params string[] settings)
        {
            // The extra settings are appended after the two fixed ones, e.g. Boot("UseOBB=true").
            return GameHost.Boot(new[] { "NoUpdate=false", "AssetsPath=" + m_assets }.Concat(settings).ToArray());
        }

        /// <summary>Runs frames until done, giving up after maxFrames frames and 15 s; false when it never held.</summary>
        private static bool RunUntil(Func<bool> done, int maxFrames = 900)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            // The loop ends only when both budgets are spent. With maxFrames 10 it still keeps
            // stepping until 15 s have passed, and with 3000 it runs all 3000 frames even if that
            // takes longer than 15 s.
            for (int i = 0; i < maxFrames || DateTime.UtcNow < end; i++)
            {
                if (done())
                    return true;
                EngineLoop.RunFrame();
            }
            // One last check after the budgets run out, so a condition met by the final frame
            // still counts.
            return done();
        }

        private static string MessageBoxText()
        {
            UIPanelUpdateMessageBox box = UnityEngine.Object.FindObjectOfType<UIPanelUpdateMessageBox>();
            // Returns null both when there is no box and when it is hidden, so callers can wait
            // for "!= null" or for exact text.
            return box != null && box.gameObject.activeSelf ? box.Txt_Message.text : null;
        }

        private static GameObject Dialog(string name)
        {
            // Only direct children of each UIRoot are checked, by name prefix. This is why callers
            // pass "panel_update(": the parenthesis of Unity's "(Clone)" suffix keeps it from also
            // matching panel_updatechoose.
            foreach (UIRoot root in UnityEngine.Object.FindObjectsOfType<UIRoot>())
                foreach (Transform t in root.transform)
                    if (t.name.StartsWith(name))
                        return t.gameObject;
            return null;
        }

        private static void Click(GameObject dialog, params string[] path)
        {
            GameObject button = ECUnityHelper.FindChild(dialog, path);
            Assert.NotNull(button);
            // Sends NGUI's OnClick message straight to the button instead of simulating input.
            UICamera.Notify(button, "OnClick", null);
        }

        private static void ClickMessageBoxYes()
        {
            Click(UnityEngine.Object.FindObjectOfType<UIPanelUpdateMessageBox>().gameObject, "Widget", "Btn_Yes");
        }

        /// <summary>Answers the "new version" choice box.</summary>
        private static void Choose(bool update)
        {
            // Waits for the choice box and then asserts on its title, so this can only be used
            // after NewerProgram has made version 1.0.2 available.
            Assert.True(RunUntil(() => Dialog("panel_updatechoose") != null));
            GameObject box = Dialog("panel_updatechoose");
            Assert.Equal("Version 1.0.2 is available", ECUnityHelper.FindChild(box, "Widget", "Group_UpdateChoose", "Scroll View", "Txt_UpdateMessageTitle").GetComponent<UILabel>().text);
            Click(box, "Widget", "Group_UpdateChoose", update ? "Btn_Yes" : "Btn_No");
        }

        /// <summary>A newer program (1.0.2, value 2) with these attributes on update.</summary>
        private void NewerProgram(int compatible, string update)
        {
            // Raises the version value from 1 to 2 and renames the description to 1.0.2. The
            // optional-update test passes compatible 1 and the other tests pass 2. The third
            // Replace swaps the whole existing update element, from "<update " through its closing
            // "/>" (hence the +2), for the given markup. The version file must contain such an
            // element.
            EditVersion(x => x.Replace("<version value=\"1\" compatible_version=\"1\"", "<version value=\"2\" compatible_version=\"" + compatible + "\"")
                .Replace("<description name=\"1.0.1\"", "<description name=\"1.0.2\"")
                .Replace(x.Substring(x.IndexOf("<update "), x.IndexOf("/>", x.IndexOf("<update ")) + 2 - x.IndexOf("<update ")), update));
        }

        private static bool Inited(EntryPoint entry)
        {
            return GameHost.IsInited(entry);
        }

        [Fact]
        public void DirInfo_ReachesLuaAndRequestDirInfoFetchesAgain()
        {
            EntryPoint entry = Boot();
            Assert.True(RunUntil(() => Inited(entry)));
            // The Lua side must return the served files byte for byte, both the server list and
            // the version file.
            Assert.Equal(File.ReadAllText(Path.Combine(m_root, "dir", DirServer.ServerListFile)), GameHost.Lua("return GameUtil.GetServerList()"));
            Assert.Equal(File.ReadAllText(Path.Combine(m_root, "dir", DirServer.VersionFile)), GameHost.Lua("return GameUtil.GetDirVersion()"));

            File.WriteAllText(Path.Combine(m_root, "dir", DirServer.ServerListFile), "<serverlist/>");
            GameHost.Lua("GameUtil.RequestDirInfo()");
            // RequestDirInfo does not answer at once, so frames are run until the new, emptied
            // server list shows up in Lua.
            Assert.True(RunUntil(() => (string)GameHost.Lua("return GameUtil.GetServerList()") == "<serverlist/>"));
            Assert.Empty(m_errors);
        }

        [Fact]
        public void ResourceUpdate_DownloadsNewerVersionThenStartsAndSkipsWhenUpToDate()
        {
            EntryPoint entry = Boot();
            string newest = null;
            float progress = 0;
            Assert.True(RunUntil(() =>
            {
                UIPanelUpdate panel = UnityEngine.Object.FindObjectOfType<UIPanelUpdate>();
                if (panel != null && panel.sub_resourceTextGroup.activeSelf)
                {
                    // The newest-version label can be empty in some frames, so the last non-empty
                    // text is kept. Progress keeps its highest value, since the bar can be read at
                    // different points in the download.
                    newest = panel.sub_resourceNewestVersion.text.Length > 0 ? panel.sub_resourceNewestVersion.text : newest;
                    progress = Math.Max(progress, panel.sub_progress.value);
                }
                return Inited(entry);
            }));
            Assert.Equal("2", newest);
            Assert.Equal(1f, progress);
            Assert.Contains("/res/patch_1_2.zip", m_updateServer.Paths());
            Assert.True(File.Exists(Path.Combine(m_assets, "lua", "patched.lua")));
            // Lua numbers come back as double, hence 2.0 rather than the integer 2.
            Assert.Equal(2.0, GameHost.Lua("return GameUtil.GetLocalResourceVersion()[1]"));
            Assert.Null(Dialog("panel_update("));
            Assert.Empty(m_errors);

            // up to date now: nothing is downloaded
            int before = m_updateServer.Paths().Count(p => p.StartsWith("/res/"));
            GameHost.Start("NoUpdate=false", "AssetsPath=" + m_assets);
            Assert.Equal(before, m_updateServer.Paths().Count(p => p.StartsWith("/res/")));
            Assert.Contains("Status: Resources are up to date.", m_log);
        }

        [Theory]
        [InlineData(true, "Please finish installing the new version.")]
        [InlineData(false, "Update failed.")]
        public void ProgramUpdate_InstallDownloadsPackageAndChecksMd5(bool goodMd5, string shown)
        {
            // Seed 1 makes the 100000-byte package the same on every run.
            byte[] package = new byte[100000];
            new System.Random(1).NextBytes(package);
            Directory.CreateDirectory(Path.Combine(m_root, "files", "program"));
            File.WriteAllBytes(Path.Combine(m_root, "files", "program", "game-2.apk"), package);
            // The good case uses the package's MD5 as lowercase hex. The bad case uses a fixed hex
            // string, not computed from the package, so the check fails.
            string md5 = goodMd5 ? Convert.ToHexString(MD5.HashData(package)).ToLowerInvariant() : "00112233445566778899aabbccddeeff";
            NewerProgram(2, "<update method=\"install\" url=\"http://127.0.0.1:" + m_updateServer.Port + "/program/game-2.apk\" md5=\"" + md5 + "\"/>");

            EntryPoint entry = Boot();
            Choose(true);
            Assert.True(RunUntil(() => MessageBoxText() == shown));
            // The downloaded package sits under temp/launcher/<new version value>/. It must exist
            // only when the MD5 matched.
            string downloaded = Path.Combine(m_assets, "temp", "launcher", "2", "game-2.apk");
            Assert.Equal(goodMd5, File.Exists(downloaded));
            Assert.False(Inited(entry));
        }

        [Fact]
        public void ProgramUpdate_MsgShowsTheMessageAndMaintenanceStops()
        {
            NewerProgram(2, "<update method=\"msg\" url=\"Please get the new version from the store.\"/>");
            Boot();
            Choose(true);
            Assert.True(RunUntil(() => MessageBoxText() == "Please get the new version from the store."));

            // Setting the version back to 1 removes the update offer, so the second boot reaches
            // the maintenance check with the reason text set.
            EditVersion(x => x.Replace("<version value=\"2\"", "<version value=\"1\"").Replace("<maintenance status=\"false\" reason=\"\"/>", "<maintenance status=\"true\" reason=\"Back at noon.\"/>"));
            EntryPoint entry = Boot();
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<UIPanelMaintenanceInfo>() != null));
            Assert.Equal("Back at noon.", UnityEngine.Object.FindObjectOfType<UIPanelMaintenanceInfo>().reason_text.text);
            // Runs 300 more frames to show that the game still does not finish starting while
            // maintenance is on.
            GameHost.Frames(300);
            Assert.False(Inited(entry));
        }

        [Fact]
        public void ProgramUpdate_LowEndMemoryTellsAndExits()
        {
            // off Android and Windows, ExitGame quits the application instead of killing the process
            Application.platform = RuntimePlatform.LinuxPlayer;
            // A lowend_memsize of int.MaxValue puts any device below the threshold.
            EditVersion(x => x.Replace("minimum_resource_version=\"1\"", "minimum_resource_version=\"1\" lowend_memsize=\"" + int.MaxValue + "\""));
            EntryPoint entry = Boot();
            Assert.True(RunUntil(() => MessageBoxText() != null));
            Assert.StartsWith("Sorry, this device does not meet", MessageBoxText());
            ClickMessageBoxYes();
            // Only 10 frames are asked for, but RunUntil keeps stepping until its 15 s are also
            // spent.
            Assert.True(RunUntil(() => EngineLoop.QuitRequested, 10));
            Assert.False(Inited(entry));
        }

        [Fact]
        public void UpdateScreens_NoToAnOptionalUpdateGoesOnToTheGame()
        {
            NewerProgram(1, "<update method=\"install\" url=\"http://127.0.0.1:" + m_updateServer.Port + "/program/none.apk\"/>");
            EntryPoint entry = Boot();
            Choose(false);
            Assert.True(RunUntil(() => Inited(entry)));
            Assert.DoesNotContain("/program/none.apk", m_updateServer.Paths());
            Assert.Empty(m_errors);
        }

        [Fact]
        public void ObbAndStoreUpdate_RunAgainstTheAndroidAnswers()
        {
            EntryPoint entry = Boot("UseOBB=true");
            Assert.True(RunUntil(() => Inited(entry)));
            // Only calls ending in getObbState are checked; the other Android calls made during
            // the OBB path are not asserted.
            Assert.Contains(AndroidJavaObject.CallLog, c => c.EndsWith(".getObbState()"));
            Assert.Empty(m_errors);

            NewerProgram(2, "<update method=\"yyb\"/>");
            entry = Boot();
            Choose(true);
            Assert.True(RunUntil(() => MessageBoxText() == "No update is available."));
            // The store-update path must call this Android method; the message box then reports
            // that no update is available.
            Assert.Contains(AndroidJavaObject.CallLog, c => c == "com.tencent.msdk.api.WGPlatform.WGCheckNeedUpdate()");
            Assert.False(Inited(entry));
        }

        [Fact]
        public void DirServerDown_AsksToRetryAndGoesOnOnceItAnswers()
        {
            // The port is kept because the debug config already names it, so the restarted server
            // has to listen on the same one.
            int port = m_dirServer.Port;
            m_dirServer.Stop();
            EntryPoint entry = Boot();
            // 3000 frames leaves room for the failed directory requests to run out before the
            // retry box appears.
            Assert.True(RunUntil(() => MessageBoxText() != null, 3000));
            Assert.Equal("Could not check for updates. Tap OK to try again.", MessageBoxText());

            m_dirServer = DirServer.Start(port, Path.Combine(m_root, "dir"));
            ClickMessageBoxYes();
            Assert.True(RunUntil(() => Inited(entry)));
        }

        [Fact]
        public void MobileDataDeclinedBelowTheMinimumResourceVersion_ShowsUpdateFailed()
        {
            EditVersion(x => x.Replace("minimum_resource_version=\"1\"", "minimum_resource_version=\"2\""));
            // On mobile data the game asks before downloading. Raising the minimum resource
            // version to 2 makes the download required, so answering No fails the update.
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            // The answer is stored on the GameUpdateManager singleton, which outlives this test,
            // so it is read by reflection here and cleared in finally.
            FieldInfo answer = typeof(GameUpdateManager).GetField("m_wirelessDownloadingConfirmed", BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                EntryPoint entry = Boot();
                Assert.True(RunUntil(() => MessageBoxText() != null));
                Click(UnityEngine.Object.FindObjectOfType<UIPanelUpdateMessageBox>().gameObject, "Widget", "Btn_No");
                Assert.True(RunUntil(() => MessageBoxText() == "Update failed."));
                Assert.False(Inited(entry));
            }
            finally
            {
                // Restores local-network reachability and clears the stored answer, whether or not
                // the asserts passed.
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                answer.SetValue(GameUpdateManager.Instance, null);
            }
        }

        [Theory]
        [InlineData("patch 1 2 183 95b89b1ea0d33410ae681bf2f78a64c3", "patch 1 2 183 00000000000000000000000000000000")]
        [InlineData("patch 1 2", "patch 1 9")]
        public void ResourceDownloadFailing_ShowsUpdateFailed(string from, string to)
        {
            string list = Path.Combine(m_root, "dir", DirServer.VersionListFile);
            // In the first case the patch line keeps its size and gets a zeroed hash. In the
            // second case, because the new text starts with "patch 1 9", "version 2" also becomes
            // "version 9", so the list asks for a patch to version 9 instead.
            File.WriteAllText(list, File.ReadAllText(list).Replace("version 2", to.StartsWith("patch 1 9") ? "version 9" : "version 2").Replace(from, to));
            EntryPoint entry = Boot();
            Assert.True(RunUntil(() => MessageBoxText() == "Update failed."));
            // Extra frames show that the failure is final, not a step before the game starts
            // anyway.
            GameHost.Frames(100);
            Assert.False(Inited(entry));
            Assert.False(File.Exists(Path.Combine(m_assets, "lua", "patched.lua")));
            // A failed download must leave nothing applied: there is no patched file and the local
            // resource version stays at 1.
            Assert.Equal(1, PatcherSpace.Patcher.instance().loadLocalVersion().ver);
        }
    }
}
