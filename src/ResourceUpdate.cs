/*
 * Patches game resources through the Patcher singleton while showing progress on an update panel.
 * UpdateCoroutine fills a PatcherConfig from the game manager, the entry point, the platform
 * config, the dir server's version list and a string table prefixed with a byte-order mark. It
 * then runs the init-resource stage and, unless skipped, the expansion-pack and auto-update
 * stages, starting over while the patcher reports Restart. RunPatcherStage starts each stage,
 * polls the patcher every frame to refresh the panel, and on an error code other than None, Cancel
 * or Restart shows a message and waits forever. ShowMaintenanceInfo blocks the same way when
 * maintenance is on.
 */
using System;
using System.Security;
using System.Collections;
using System.IO;
using System.IO.IsolatedStorage;
using PatcherSpace;
using UnityEngine;

public static class ResourceUpdate
{
    /// <summary>
    /// For example, 1048576 gives "1.0 MB". Sizes stop at GB, so larger sizes show more than 1024
    /// GB.
    /// </summary>
    static string FormatFileSize(long size)
    {
        string[] sizeUnits = new string[]{ "B", "KB", "MB", "GB" };
        double readableSize = size;
        int order = 0;
        while (readableSize >= 1024 && order + 1 < sizeUnits.Length)
        {
            order ++;
            readableSize /= 1024;
        }

        return string.Format("{0:0.0} {1}", readableSize, sizeUnits[order]);
    }

    /// <summary>
    /// Returns at once when status is false. Otherwise it hides the update panel, opens the
    /// maintenance dialog with a sleep control (30, 30000) and never finishes.
    /// </summary>
    public static IEnumerable ShowMaintenanceInfo(UIPanelUpdate updatePanel, ProgramUpdate.MaintenanceInfo maintenanceInfo)
    {
        if (maintenanceInfo.status)
        {
            updatePanel.gameObject.SetActive(false);

            GameObject go = ECUpdateUIManagerInstance.Value.CreateDialog("ui/prefab/panel_maintenanceinfo");
            UIPanelMaintenanceInfo panel = go.AddComponent<UIPanelMaintenanceInfo>();

            UpdateMsgBoxSleepControl.AddSleepControl(
                panel.gameObject,
                30,
                30000);

            panel.reason_text.text = maintenanceInfo.reason;

            // 永远停在这里
            yield return new WaitForSeconds(float.MaxValue);
        }
    }

    /// <summary>
    /// 检查并下载资源更新
    /// </summary>
    /// <param name="updatePanel"></param>
    /// <param name="bSkipResourceUpdate"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public static IEnumerable UpdateCoroutine(UIPanelUpdate updatePanel, UIPanelUpdateBackground background, bool bSkipResourceUpdate, ReturnTuple<bool> result)
    {
        UniSDKUtil.EFun_Event("0", "resource_d_s", checkFirst: true);

        // config is filled field by field without new, so every field must be assigned before
        // setup uses it. A field added to PatcherConfig must be set here too.
        Patcher.PatcherConfig config;
        config.minimumVersion = GameUpdateManager.Instance.MinimumResourceVersion;
        config.resourcePath = EntryPointParam.AssetsPath;
#pragma warning disable CS0618
        TextAsset stringtableAsset = Resources.Load("patcher/stringtable", typeof(TextAsset)) as TextAsset;
#pragma warning restore CS0618
        string stringTableContent = stringtableAsset == null ? string.Empty : stringtableAsset.text;
        // 65279 is U+FEFF. The table is prefixed with a byte-order mark unless it already starts
        // with one, and an empty or missing asset becomes just the mark.
        if (stringTableContent.Length == 0 || stringTableContent[0] != 65279)
        {
            stringTableContent = '\ufeff' + stringTableContent;
        }

        SecurityElement configXml = PlatformConfig.GetResourceUpdateConfig();
        config.resBaseVersion = LoadResBaseVersion();
        config.resBasePath = EntryPoint.Instance.BackupAssetsPath;
        if (EntryPoint.Instance.UseOBB)
        {
            config.obbPath = Path.Combine(ECGameInst.GetOBBDirPath(), ECGameInst.GetOBBFileName());
        }
        else
        {
            config.obbPath = String.Empty;
        }
        config.cachePath = EntryPointParam.AssetsPath + "/cache";
        config.stringTableContent = stringTableContent;
        config.packext = GameUpdateManager.Instance.Packext;
        config.project = GameUpdateManager.Instance.Project;
        config.address = GameUpdateManager.Instance.Address;
        config.backup_address = GameUpdateManager.Instance.BackupAddress;
        config.backup_ip = GameUpdateManager.Instance.BackupIP;
        // GetVersionList returns null while no DirInfo has arrived, and that null becomes an empty
        // string.
        config.newVersionFromDirInfo = LANRAREL.DirClient.GetInstance().GetVersionList() ?? string.Empty;
        config.isEvaluation = false;

        Patcher patcher = Patcher.instance();
        patcher.setup(config, EntryPoint.GetResBaseRelativePath());
        background.SetPatcherRef(patcher);

        updatePanel.sub_programTextGroup.SetActive(false);
        updatePanel.sub_resourceTextGroup.SetActive(true);

        updatePanel.sub_resourceLocalVersion.text = string.Empty;
        updatePanel.sub_resourceNewestVersion.text = string.Empty;

        updatePanel.sub_progress.value = 0;
        updatePanel.sub_statusText.text = string.Empty;
        updatePanel.sub_progressText.text = string.Empty;

        updatePanel.gameObject.SetActive(true);

        // Reaching a check after a stage means the code is None, Cancel or Restart, since other
        // codes block forever inside RunPatcherStage. A continue jumps to the while condition, so
        // Restart reruns from the init stage and Cancel leaves the loop.
        do
        {
            Debug.Log("Start update stages");
            ExpansionPackManager.Instance.Touch();
            IEnumerable coroutine = RunPatcherStage(updatePanel, () => { patcher.startInitResource((Exception e) => { Debug.LogException(e); }); }, result);

            foreach (object obj in coroutine)
            {
                yield return obj;
            }

            if (patcher.getErrorCode() != Patcher.ErrorCode.None)
            {
                continue;
            }

            if (!bSkipResourceUpdate)
            {
                Debug.Log("expansion dir: " + ExpansionPackManager.Instance.GetDownloadedDir());
                foreach (object obj in RunPatcherStage(updatePanel,
                    () => { patcher.startExpansionPackUpdate((Exception e) => { Debug.LogException(e); }); }, result))
                {
                    yield return obj;
                }

                if (patcher.getErrorCode() != Patcher.ErrorCode.None)
                {
                    continue;
                }

                // The update-start event is logged only once the expansion-pack stage has ended
                // without error, just before auto-update.
                ZENROVAN.Instance.printGameEventLog(Patcher.BIEventID.Event_UpdateStart.ToString("d"), string.Empty, false);

                foreach (object obj in RunPatcherStage(updatePanel,
                    () => { patcher.startAutoUpdate((Exception e) => { Debug.LogException(e); }); }, result))
                {
                    yield return obj;
                }
            }
        }
        while (patcher.getErrorCode() == Patcher.ErrorCode.Restart);

        // The completion event fires only when the final code is None, so Cancel ends without it.
        if (patcher.getErrorCode() == Patcher.ErrorCode.None)
        {
            UniSDKUtil.EFun_Event("0", "resource_d_c", checkFirst: true);
        }

        if (updatePanel != null)
        {
            ECUpdateUIManagerInstance.Value.DestroyDialog(updatePanel);
        }
    }

    /// <summary>
    /// Invokes the stage action, then yields one frame before polling. The loop leaves only after
    /// two frames in which the patcher is not busy, and these need not be consecutive, so the panel
    /// is refreshed at least once after the stage goes idle. result.value_0 is true only for None,
    /// Cancel or Restart.
    /// </summary>
    static IEnumerable RunPatcherStage(UIPanelUpdate updatePanel, Action stageAction, /*out*/ ReturnTuple<bool> result)
    {
        result.value_0 = false;
        Patcher patcher = Patcher.instance();

        stageAction.Invoke();
        yield return null;

        int toFinish = 2;
        bool bFinishFiftyPercent = false;

        while (toFinish > 0)
        {
            if (patcher.isBusy() == false)
            {
                toFinish --;
            }

            updatePanel.sub_resourceLocalVersion.text = patcher.getLocalVersion().ver.ToString();
            updatePanel.sub_resourceNewestVersion.text = patcher.getServerVersion().ver.ToString();

            double progress = patcher.getTotalProgress();
            updatePanel.sub_progress.value = (float)patcher.getTotalProgress();
            updatePanel.sub_statusText.text = patcher.getStatusText();
            long totalUpdateSize = patcher.getUpdateTotalSize();

            if (totalUpdateSize > 0 && patcher.getUpdateStage() == Patcher.UpdateStage.Update)
            {
                // For example, a total of 10485760 bytes at progress 0.25 shows "2.5 MB/10.0 MB".
                updatePanel.sub_progressText.text = FormatFileSize((long)(totalUpdateSize * progress)) + "/" + FormatFileSize(totalUpdateSize);

                // bFinishFiftyPercent is local, so the 50% event can fire once in each stage run.
                if (progress >= 0.5 && bFinishFiftyPercent == false)
                {
                    bFinishFiftyPercent = true;
                    UniSDKUtil.EFun_Event("0", "resource_d_50", checkFirst: true);
                }
            }
            else
            {
                updatePanel.sub_progressText.text = string.Empty;
            }

            yield return null;
        }

        Patcher.ErrorCode ec = patcher.getErrorCode();
        // Cancel and Restart count as success here, and UpdateCoroutine tells them apart by
        // reading getErrorCode again.
        if (ec == Patcher.ErrorCode.None || ec == Patcher.ErrorCode.Cancel || ec == Patcher.ErrorCode.Restart)
        {
            Debug.Log("Status: " + patcher.getStatusText());
            result.value_0 = true;
        }
        else
        {
            result.value_0 = false;
            // error
            Debug.Log(patcher.getErrorCode());
            Debug.Log("Status: " + patcher.getStatusText());
            Debug.Log("Error message: " + patcher.getErrorText());

            foreach (object obj in UpdateMessageBox.Pop(GameUpdateManager.Instance.GetString("update failed"),
                UpdateMessageBox.MessageBoxType.None))
            {
                yield return obj;
            }

            yield return new WaitForSeconds(float.MaxValue);
        }
    }

    static string GetResBaseStreamingAssetPath()
    {
        return "res_base";
    }

    /// <summary>
    /// Reads res_base/res_base_version.xml from the streaming assets and parses the root's value
    /// attribute as an int. A missing attribute throws NullReferenceException, a non-numeric value
    /// throws FormatException, and these and the listed XML and IO errors are logged and give
    /// version 0. Other exception types are not caught.
    /// </summary>
    static Patcher.VersionInfo LoadResBaseVersion()
    {
        try
        {
            string content = StreamingAssetHelper.ReadFileText(Path.Combine(GetResBaseStreamingAssetPath(), "res_base_version.xml"));
            SecurityElement e = Mono.Xml.MonoSecurityElement.FromString(content);
            string verStr = e.Attributes["value"].ToString();
            int ver = Convert.ToInt32(verStr);
            Debug.Log("LoadResBaseVersion: str " + verStr + ", int " + ver);
            return new Patcher.VersionInfo(ver);
        }
        catch (XmlSyntaxException e)
        {
            Debug.LogError("XmlSyntaxException res_base_version.xml, " + e.ToString());
        }
        catch (FormatException)
        {
            Debug.LogError("FormatException res_base_version.xml");
        }
        catch (IOException)
        {
            Debug.LogError("IOException res_base_version.xml");
        }
        catch (IsolatedStorageException)
        {
            Debug.LogError("IsolatedStorageException res_base_version.xml");
        }
        catch (NullReferenceException)
        {
            Debug.LogError("NullReferenceException res_base_version.xml");
        }

        return new Patcher.VersionInfo(0);
    }
}
