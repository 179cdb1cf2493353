/*
 * Drives the launcher's update sequence and holds the settings and strings that the update stages
 * share, through one static instance. When the instance is built it loads a launcher string table
 * from Resources. UpdateRoutine is enumerated as a coroutine and runs these stages in order on one
 * update dialog: the logo, the directory query, the program update, the maintenance notice, the
 * optional OBB download and the resource update. It destroys the dialog at the end. The prompt
 * about downloading over carrier data is answered from a cached value once
 * SetConfirmWirelessDownloadingResult has stored one.
 */
using System.Collections;
using PatcherSpace;
using ObveTec.Crypto;

public class GameUpdateManager {

    const string IMPORT_NAME = "AngelicaMobile";
    /// <summary>
    /// GetString and the StringTable property read keys from this table. It stays empty if the
    /// launcher string table asset is not found.
    /// </summary>
    StringTable m_stringTable = new StringTable();
    /// <summary>
    /// Holds the invalid value from Patcher.VersionInfo.MakeInvalid until a caller assigns
    /// MinimumResourceVersion.
    /// </summary>
    Patcher.VersionInfo m_minimumResourceVersion = Patcher.VersionInfo.MakeInvalid();

    /// <summary>
    /// Null means no answer has been stored yet. Once it is set, NeedConfirmWirelessDownloading
    /// returns the stored value without testing the network.
    /// </summary>
    bool? m_wirelessDownloadingConfirmed = null;

    /// <summary>
    /// The static field initializer creates this, so the constructor and its Resources load have
    /// run before Instance first returns.
    /// </summary>
    static GameUpdateManager m_instance = new GameUpdateManager();

    public static GameUpdateManager Instance
    {
        get { return m_instance; }
    }

    GameUpdateManager()
    {
        // Resources.Load returns null when no asset exists at that path, and the cast keeps it
        // null. The check below then leaves the table empty rather than throwing.
        var stringTable = (UnityEngine.TextAsset)UnityEngine.Resources.Load("launcher/stringtable", typeof(UnityEngine.TextAsset));
        if (stringTable != null) {
            m_stringTable.LoadText(stringTable.text);
        }
    }

    public string GetString(string origin)
    {
        return m_stringTable[origin];
    }

    public StringTable StringTable
    {
        get { return m_stringTable; }
    }

    public Patcher.VersionInfo MinimumResourceVersion
    {
        get { return m_minimumResourceVersion; }
        set { m_minimumResourceVersion = value; }
    }

    public string m_packext = string.Empty;
    public string Packext
    {
        get { return m_packext; }
        set { m_packext = value; }
    }

    public string m_project = string.Empty;
    public string Project
    {
        get { return m_project; }
        set { m_project = value; }
    }



    public string m_address = string.Empty;
    public string Address
    {
        get { return m_address; }
        set { m_address = value; }
    }

    public string m_backup_address = string.Empty;
    public string BackupAddress
    {
        get { return m_backup_address; }
        set { m_backup_address = value; }
    }

    public string m_backup_ip = string.Empty;
    public string BackupIP
    {
        get { return m_backup_ip; }
        set { m_backup_ip = value; }
    }

    public string m_announcement_address = string.Empty;
    public string AnnouncementAddress
    {
        get { return m_announcement_address; }
        set { m_announcement_address = value; }
    }

    public string m_evaluation_version = string.Empty;
    public string EvaluationVersion
    {
        get { return m_evaluation_version; }
        set { m_evaluation_version = value; }
    }



    public IEnumerable UpdateRoutine(UIPanelUpdateBackground updateBackground)
    {
		//检查是否需要播放logo动画，从SDK配置文件中读取状态判断，否则直接跳过overview的过程
        if (UniSDKUtil.CheckFirstTrack("resource_d_c", false))
        {
            updateBackground.ShowLogo();
            while (updateBackground.IsPlayingLogoAnim())
                yield return null;
        }
        bool bSkipProgramUpdate = EntryPoint.Instance.NoProgramUpdate;
        bool bSkipResourceUpdate = EntryPoint.Instance.IsNoResourceUpdate();
        bool bCancelUpdate = false;
        // This single dialog is passed to every stage, and it is destroyed only after the resource
        // update has finished.
        UIPanelUpdate updatePanel = ECUpdateUIManagerInstance.Value.CreateDialog("ui/prefab/panel_update").AddComponent<UIPanelUpdate>();

        //用游戏的logEvent日志&update检查前一阶段称NetWork检查, 这当中不只包含检查网络癌也的检查, 也包含SDK, 自动登陆等阶段的检查
        ZENROVAN.Instance.printGameEventLog(((int)ZENROVAN.EventID.CheckNetwork).ToString(), string.Empty, true);
        ReturnTuple<ProgramUpdate.ProgramsUpdateRetcode> getDirInfoResult = new ReturnTuple<ProgramUpdate.ProgramsUpdateRetcode>();
        foreach (var i in ProgramUpdate.GetDirInfoCoroutine(updatePanel, getDirInfoResult))
            yield return i;
        ReturnTuple<ProgramUpdate.MaintenanceInfo> maintenanceInfo = new ReturnTuple<ProgramUpdate.MaintenanceInfo>();
        // If the program update is skipped, maintenanceInfo keeps its default value, and
        // ShowMaintenanceInfo below still receives that value.
        if (false == bSkipProgramUpdate) {
            ReturnTuple<ProgramUpdate.ProgramsUpdateRetcode> updateResult = new ReturnTuple<ProgramUpdate.ProgramsUpdateRetcode>();
            foreach (var i in ProgramUpdate.UpdateCoroutine(updatePanel, updateResult, maintenanceInfo, updateBackground))
                yield return i;
            // A Skip result from the program update also makes the resource update skip, through
            // bCancelUpdate.
            if (updateResult.value_0 == ProgramUpdate.ProgramsUpdateRetcode.Skip)
                bCancelUpdate = true;
        }

        foreach (var i in ResourceUpdate.ShowMaintenanceInfo(updatePanel, maintenanceInfo.value_0))
            yield return i;
        if (EntryPoint.Instance.UseOBB)
        {
            ReturnTuple<int> updateResult = new ReturnTuple<int>();
            foreach (var i in OBBUpdate.UpdateCoroutine(updatePanel, updateResult))
                yield return i;
        }
		//是从GameUpdateManager.cs的入口,游戏会进入ResourceUpdate阶段
        ReturnTuple<bool> resourcePathUpdating = new ReturnTuple<bool>();
        // The skip argument equals bCancelUpdate || bSkipResourceUpdate. For example, a
        // program-update Skip with resource update enabled still passes true.
        foreach (var i in ResourceUpdate.UpdateCoroutine(updatePanel, updateBackground, bCancelUpdate ? true : bSkipResourceUpdate, resourcePathUpdating))
            yield return i;
        ECUpdateUIManagerInstance.Value.Destroy();

        // This runs after the dialog is destroyed, so assets that only the dialog referenced can
        // be unloaded.
        UnityEngine.Resources.UnloadUnusedAssets();
        yield break;
    }

    /// <summary>
    /// Returns true only when no answer is stored and the device is on a carrier data network.
    /// canDownload is true on every path except a stored false answer.
    /// </summary>
    public bool NeedConfirmWirelessDownloading(out bool canDownload)
    {
        if(m_wirelessDownloadingConfirmed != null)
        {
            canDownload = m_wirelessDownloadingConfirmed.Value;
            return false;
        }
        bool isWirelessNetwork = false;
		// The reachability query runs through MainThreadTask.RunUntilFinish, and the captured flag
		// is read after that call returns.
		MainThreadTask.RunUntilFinish(() =>
		                              	{
                                            isWirelessNetwork = UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.ReachableViaCarrierDataNetwork;
            							}, null);
        
		if (!isWirelessNetwork)
        {
            canDownload = true;
            return false;
        }
        // This is true while the prompt is pending, and ConfirmWirelessDownloading overwrites it
        // with the user's choice.
        canDownload = true;
        return true;
    }

    /// <summary>
    /// This is the only writer of the cached answer. Once it is set, later checks skip both the
    /// network test and the prompt.
    /// </summary>
    public void SetConfirmWirelessDownloadingResult(bool canDownload)
    {
        m_wirelessDownloadingConfirmed = canDownload;
    }


    /// <summary>
    /// The out parameter fills result.value_0 first, so it holds a usable value when no prompt is
    /// needed. Otherwise it becomes true only if the user picks YES. The answer is not cached here.
    /// </summary>
    public IEnumerable ConfirmWirelessDownloading(ReturnTuple<bool> result)
    {
        if (false == NeedConfirmWirelessDownloading(out result.value_0))
            yield break;
        ReturnTuple<UpdateMessageBox.MessageBoxResult> msgBoxRet = new ReturnTuple<UpdateMessageBox.MessageBoxResult>();
        foreach (var item in UpdateMessageBox.Pop(this.StringTable["confirm download via wireless network"], UpdateMessageBox.MessageBoxType.YES_NO, msgBoxRet))
            yield return item;
        result.value_0 = msgBoxRet.value_0 == UpdateMessageBox.MessageBoxResult.YES;
    }

    public bool IsProcessJustResumed()
    {
        return EntryPointCache.IsJustResumed();
    }
}
