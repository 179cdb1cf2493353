/*
 * Runs an Android program update by calling static methods of the Java class WGPlatform and
 * showing the progress on an update panel. The native side reports back through the On* methods,
 * which parse an XML string and forward its fields to whichever delegate field a coroutine has
 * installed. The coroutines install those delegates, poll the flags the delegates set once per
 * frame, and show results through UpdateMessageBox. Several paths end by showing a message and
 * waiting on WaitForSeconds(float.MaxValue), so the caller never resumes. The public wrappers call
 * CleanupCallbacks only after the inner coroutine finishes.
 */
using LANRAREL;
using PatcherSpace;
using System;
using System.Collections;
using System.Diagnostics;
using System.Security;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ProgramUpdateYYB : MonoBehaviour
{
    /// <summary>
    /// Every tag must be present. SearchForChildByTag returns null for a missing child, the .Text
    /// access then throws, and the delegate is not called. The same rule holds for the other On*
    /// parsers.
    /// </summary>
    void OnCheckNeedUpdateInfo(string paramXml)
    {
        Debug.Log("OnCheckNeedUpdateInfo: " + paramXml);
        SecurityElement element = Mono.Xml.MonoSecurityElement.FromString(paramXml);
        long newApkSize = Convert.ToInt64(element.SearchForChildByTag("newApkSize").Text);
        string newFeature = element.SearchForChildByTag("newFeature").Text;
        long patchSize = Convert.ToInt64(element.SearchForChildByTag("patchSize").Text);
        int status = Convert.ToInt32(element.SearchForChildByTag("status").Text);
        string updateDownloadUrl = element.SearchForChildByTag("updateDownloadUrl").Text;
        int updateMethod = Convert.ToInt32(element.SearchForChildByTag("updateMethod").Text);
        if (this.m_OnCheckNeedUpdateInfoEvent != null)
        {
            this.m_OnCheckNeedUpdateInfoEvent(newApkSize, newFeature, patchSize, status, updateDownloadUrl, updateMethod);
        }
    }

    /// <summary>
    /// Waits at most timeout seconds of real time, measured with realtimeSinceStartup and
    /// unaffected by timeScale, yielding once per frame. result.value_0 reports whether a reply
    /// came in time, and value_1 to value_6 hold the reply fields in delegate order.
    /// </summary>
    IEnumerable CheckNeedUpdateCoroutine(float timeout, /* out */ ReturnTuple<bool, long, string, long, int, string, int> result)
    {
        result.value_0 = false;
        ProgramUpdateYYB.CheckNeedUpdate();

        bool bHasResult = false;

        // The flag is a captured local, so the delegate and the polling loop below share it
        // without a field.
        this.m_OnCheckNeedUpdateInfoEvent = delegate (long newApkSize, string newFeature, long patchSize, int status, string updateDownloadUrl, int updateMethod)
        {
            result.value_1 = newApkSize;
            result.value_2 = newFeature;
            result.value_3 = patchSize;
            result.value_4 = status;
            result.value_5 = updateDownloadUrl;
            result.value_6 = updateMethod;
            bHasResult = true;
        };

        float startTime = Time.realtimeSinceStartup;
        while (!bHasResult)
        {
            if (Time.realtimeSinceStartup - startTime > timeout)
            {
                // The handler is removed on timeout, so a later reply is still logged by
                // OnCheckNeedUpdateInfo but goes nowhere.
                this.m_OnCheckNeedUpdateInfoEvent = null;
                yield break;
            }

            yield return null;
        }

        result.value_0 = true;
    }

    void OnDownloadAppProgressChanged(string paramXml)
    {
        Debug.Log("OnDownloadAppProgressChanged: " + paramXml);
        SecurityElement element = Mono.Xml.MonoSecurityElement.FromString(paramXml);
        long receiveDataLen = Convert.ToInt64(element.SearchForChildByTag("receiveDataLen").Text);
        long totalDataLen = Convert.ToInt64(element.SearchForChildByTag("totalDataLen").Text);
        if (this.m_OnDownloadAppProgressChangedEvent != null)
        {
            this.m_OnDownloadAppProgressChangedEvent(receiveDataLen, totalDataLen);
        }
    }

    void OnDownloadAppStateChanged(string paramXml)
    {
        Debug.Log("OnDownloadAppStateChanged: " + paramXml);
        SecurityElement element = Mono.Xml.MonoSecurityElement.FromString(paramXml);
        int state = Convert.ToInt32(element.SearchForChildByTag("state").Text);
        int errorCode = Convert.ToInt32(element.SearchForChildByTag("errorCode").Text);
        string errorMsg = element.SearchForChildByTag("errorMsg").Text;
        if (this.m_OnDownloadAppStateChangedEvent != null)
        {
            this.m_OnDownloadAppStateChangedEvent(state, errorCode, errorMsg);
        }
    }

    void OnDownloadYYBProgressChanged(string paramXml)
    {
        Debug.Log("OnDownloadYYBProgressChanged: " + paramXml);
        SecurityElement element = Mono.Xml.MonoSecurityElement.FromString(paramXml);
        string url = element.SearchForChildByTag("url").Text;
        long receiveDataLen = Convert.ToInt64(element.SearchForChildByTag("receiveDataLen").Text);
        long totalDataLen = Convert.ToInt64(element.SearchForChildByTag("totalDataLen").Text);
        if (this.m_OnDownloadYYBProgressChangedEvent != null)
        {
            this.m_OnDownloadYYBProgressChangedEvent(url, receiveDataLen, totalDataLen);
        }
    }

    void OnDownloadYYBStateChanged(string paramXml)
    {
        Debug.Log("OnDownloadYYBStateChanged: " + paramXml);
        SecurityElement element = Mono.Xml.MonoSecurityElement.FromString(paramXml);
        string url = element.SearchForChildByTag("url").Text;
        int state = Convert.ToInt32(element.SearchForChildByTag("state").Text);
        int errorCode = Convert.ToInt32(element.SearchForChildByTag("errorCode").Text);
        string errorMsg = element.SearchForChildByTag("errorMsg").Text;
        if (this.m_OnDownloadYYBStateChangedEvent != null)
        {
            this.m_OnDownloadYYBStateChangedEvent(url, state, errorCode, errorMsg);
        }
    }

    /// <summary>
    /// Relays every yielded value from the inner flow. CleanupCallbacks runs only if that flow
    /// ends, not while it waits forever or if the caller stops enumerating.
    /// </summary>
    public static IEnumerable UpdateCoroutine(ProgramUpdate.VersionParam versionParam, UIPanelUpdate updatePanel, ReturnTuple<ProgramUpdate.ProgramsUpdateRetcode> result)
    {
        Debug.Log("UpdateCoroutine");
        ProgramUpdateYYB self = ProgramUpdateYYB.Instance;
        foreach (object obj in self.UpdateCoroutineInner(versionParam, updatePanel, result))
        {
            yield return obj;
        }

        self.CleanupCallbacks();
    }

    void CleanupCallbacks()
    {
        this.m_OnCheckNeedUpdateInfoEvent = null;
        this.m_OnDownloadAppProgressChangedEvent = null;
        this.m_OnDownloadAppStateChangedEvent = null;
        this.m_OnDownloadYYBProgressChangedEvent = null;
        this.m_OnDownloadYYBStateChangedEvent = null;
    }

    /// <summary>
    /// Divides by 1024 until the value is below 1024 or the unit reaches GB. For example, 1536
    /// gives "1.5 KB", and 5 TB stays in GB as "5120.0 GB".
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

    static string FormatProgressSize(long currentSize, long totalSize)
    {
        return FormatFileSize(currentSize) + "/" + FormatFileSize(totalSize);
    }

    /// <summary>
    /// Checks for an update with a 10-second timeout, stops on a timeout or when no update is
    /// available, and asks the user to choose an update style. For an in-game update it also asks
    /// the user to confirm a wireless download. It then starts the chosen update and shows
    /// progress.
    /// </summary>
    IEnumerable UpdateCoroutineInner(ProgramUpdate.VersionParam versionParam, UIPanelUpdate updatePanel, ReturnTuple<ProgramUpdate.ProgramsUpdateRetcode> result)
    {
        // Stays NotSuccess unless a branch below sets Fail. The progress path never changes it.
        result.value_0 = ProgramUpdate.ProgramsUpdateRetcode.NotSuccess;
        StringTable stringTable = GameUpdateManager.Instance.StringTable;

        ReturnTuple<bool, long, string, long, int, string, int> checkNeedUpdateResult = new ReturnTuple<bool, long, string, long, int, string, int>();
        foreach (object obj in this.CheckNeedUpdateCoroutine(10, checkNeedUpdateResult))
        {
            yield return obj;
        }

        // The timeout branch never finishes: after the message it waits on float.MaxValue seconds,
        // so the code below runs only when a reply came.
        if (checkNeedUpdateResult.value_0 == false)
        {
            Debug.LogWarning("CheckNeedUpdate timeout");
            foreach (object obj in UpdateMessageBox.Pop(GameUpdateManager.Instance.GetString("update failed"), UpdateMessageBox.MessageBoxType.None) )
            {
                yield return obj;
            }

            yield return new WaitForSeconds(float.MaxValue);
        }

        Debug.Log("CheckNeedUpdate success");

        int updateMethod = checkNeedUpdateResult.value_6;

        // updateMethod is compared against the enum cast to int. The value 0 means no update,
        // while 1 and 2 lead on to the style choice.
        if (updateMethod == (int)TMSelfUpdateSDKUpdateInfo.UpdateMethod_NoUpdate)
        {
            Debug.LogWarning("No Update Available");
            foreach (object obj in UpdateMessageBox.Pop(GameUpdateManager.Instance.GetString("no update available"), UpdateMessageBox.MessageBoxType.None) )
            {
                yield return obj;
            }

            yield return new WaitForSeconds(float.MaxValue);
        }

        ReturnTuple<UpdateChooseBox.YYBUpdateStyle> chooseYYBUpdateStyleResult = new ReturnTuple<UpdateChooseBox.YYBUpdateStyle>();
        foreach (object obj in UpdateChooseBox.ChooseYYBUpdateStyle(chooseYYBUpdateStyleResult))
        {
            yield return obj;
        }

        // Only the in-game style needs the wireless confirmation. Declining it returns Fail before
        // any download starts.
        if (chooseYYBUpdateStyleResult.value_0 == UpdateChooseBox.YYBUpdateStyle.InGame)
        {
            ReturnTuple<bool> confirmWirelessDownloadingResult = new ReturnTuple<bool>();
            foreach(object obj in GameUpdateManager.Instance.ConfirmWirelessDownloading(confirmWirelessDownloadingResult))
            {
                yield return obj;
            }

            if (!confirmWirelessDownloadingResult.value_0)
            {
                result.value_0 = ProgramUpdate.ProgramsUpdateRetcode.Fail;
                yield break;
            }
        }

        // Both styles call the same Java method: PopYYB passes true through StartSaveUpdate, and
        // InGame passes false through StartCommonUpdate. Any other choice returns Fail.
        if (chooseYYBUpdateStyleResult.value_0 == UpdateChooseBox.YYBUpdateStyle.PopYYB)
        {
            ProgramUpdateYYB.StartSaveUpdate();
        }
        else if (chooseYYBUpdateStyleResult.value_0 == UpdateChooseBox.YYBUpdateStyle.InGame)
        {
            ProgramUpdateYYB.StartCommonUpdate();
        }
        else
        {
            result.value_0 = ProgramUpdate.ProgramsUpdateRetcode.Fail;
            yield break;
        }

        foreach (object obj in ShowProgressCoroutine(versionParam, updatePanel, result))
        {
            yield return obj;
        }
    }

    /// <summary>
    /// Installs the four download handlers and then yields each frame until a handler reports
    /// failure. A successful download only updates the panel and keeps waiting. After a failure it
    /// shows failMsg, or the generic text when failMsg is empty, and waits forever.
    /// </summary>
    IEnumerable ShowProgressCoroutine(ProgramUpdate.VersionParam versionParam, UIPanelUpdate updatePanel, ReturnTuple<ProgramUpdate.ProgramsUpdateRetcode> result)
    {
        updatePanel.sub_statusText.text = GameUpdateManager.Instance.GetString("preparing to update");

        bool bFailed = false;
        string failMsg = string.Empty;

        this.m_OnDownloadAppStateChangedEvent = delegate (int state, int errorCode, string errorMsg)
        {
            if (state == (int)ProgramUpdateYYB.TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_FAILED)
            {
                Debug.LogWarning($"DownloadApp failed, state={state}, errorCode={errorCode}, errorMsg={errorMsg}");
                // Clearing every handler inside the failure branch drops any progress or state
                // report that arrives after the failure. The failure message is then set before
                // bFailed, which the loop below reads.
                this.CleanupCallbacks();
                failMsg = string.Format(GameUpdateManager.Instance.GetString("download error: {0}"), errorMsg);
                bFailed = true;
            }
            else if (state == (int)ProgramUpdateYYB.TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_SUCCEED)
            {
                updatePanel.sub_statusText.text = GameUpdateManager.Instance.GetString("waiting for finish install");
                updatePanel.sub_progress.value = 1;
                updatePanel.sub_progressText.text = string.Empty;
            }
        };

        this.m_OnDownloadAppProgressChangedEvent = delegate(long receiveDataLen, long totalDataLen)
        {
            updatePanel.sub_statusText.text = GameUpdateManager.Instance.GetString("downloading installer");
            // The long is divided by a float, so the result is fractional. For example, 512 of
            // 2048 gives 0.25. A total of 0 is replaced by 1, which avoids dividing by zero.
            updatePanel.sub_progress.value = receiveDataLen / Math.Max(totalDataLen, 1.0f);
            updatePanel.sub_progressText.text = FormatProgressSize(receiveDataLen, totalDataLen);
        };

        this.m_OnDownloadYYBStateChangedEvent = delegate(string url, int state, int errorCode, string errorMsg)
        {
            if (state == (int)ProgramUpdateYYB.TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_FAILED)
            {
                Debug.LogWarning($"DownloadYYB failed, state={state}, errorCode={errorCode}, errorMsg={errorMsg}");
                this.CleanupCallbacks();
                failMsg = string.Format(GameUpdateManager.Instance.GetString("download error: {0}"), errorMsg);
                bFailed = true;
            }
            else if (state == (int)ProgramUpdateYYB.TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_SUCCEED)
            {
                updatePanel.sub_statusText.text = GameUpdateManager.Instance.GetString("waiting for finish install");
                updatePanel.sub_progress.value = 1;
                updatePanel.sub_progressText.text = string.Empty;
            }
        };

        this.m_OnDownloadYYBProgressChangedEvent = delegate(string url, long receiveDataLen, long totalDataLen)
        {
            updatePanel.sub_statusText.text = GameUpdateManager.Instance.GetString("downloading yyb");
            updatePanel.sub_progress.value = receiveDataLen / Math.Max(totalDataLen, 1.0f);
            updatePanel.sub_progressText.text = FormatProgressSize(receiveDataLen, totalDataLen);
        };

        while (!bFailed)
        {
            yield return null;
        }

        foreach(object obj in UpdateMessageBox.Pop(
            !string.IsNullOrEmpty(failMsg) ? failMsg : GameUpdateManager.Instance.GetString("update failed"),
            UpdateMessageBox.MessageBoxType.None))
        {
            yield return obj;
        }

        yield return new WaitForSeconds(float.MaxValue);
    }

    /// <summary>
    /// Skips the update check and the style choice, and starts the save update directly, then shows
    /// the same progress view.
    /// </summary>
    public static IEnumerable PopYYBCoroutine(ProgramUpdate.VersionParam versionParam, UIPanelUpdate updatePanel, ReturnTuple<ProgramUpdate.ProgramsUpdateRetcode> result)
    {
        Debug.Log("PopYYBCoroutine");

        ProgramUpdateYYB self = ProgramUpdateYYB.Instance;
        foreach (object obj in self.PopYYBCoroutineInner(versionParam, updatePanel, result))
        {
            yield return obj;
        }

        self.CleanupCallbacks();
    }

    IEnumerable PopYYBCoroutineInner(ProgramUpdate.VersionParam versionParam, UIPanelUpdate updatePanel, ReturnTuple<ProgramUpdate.ProgramsUpdateRetcode> result)
    {
        result.value_0 = ProgramUpdate.ProgramsUpdateRetcode.NotSuccess;
        ProgramUpdateYYB.StartSaveUpdate();
        foreach (object obj in ShowProgressCoroutine(versionParam, updatePanel, result))
        {
            yield return obj;
        }
    }

    /// <summary>
    /// Each delegate's parameters match, in order, the fields parsed by the On* method of the same
    /// name.
    /// </summary>
    delegate void OnCheckNeedUpdateInfoDelegate(long newApkSize, string newFeature, long patchSize, int status, string updateDownloadUrl, int updateMethod);
    delegate void OnDownloadAppProgressChangedDelegate(long receiveDataLen, long totalDataLen);
    delegate void OnDownloadAppStateChangedDelegate(int state, int errorCode, string errorMsg);
    delegate void OnDownloadYYBProgressChangedDelegate(string url, long receiveDataLen, long totalDataLen);
    delegate void OnDownloadYYBStateChangedDelegate(string url, int state, int errorCode, string errorMsg);

    /// <summary>
    /// The two groups of values overlap: UN_INSTALLED and WAITING are both 1. This file compares
    /// only against SUCCEED (4) and FAILED (5).
    /// </summary>
    enum TMAssistantDownloadSDKTaskState
    {
        DownloadSDKTaskState_WAITING = 1,
        DownloadSDKTaskState_DOWNLOADING = 2,
        DownloadSDKTaskState_PAUSED = 3,
        DownloadSDKTaskState_SUCCEED = 4,
        DownloadSDKTaskState_FAILED = 5,
        DownloadSDKTaskState_DELETE = 6,

        ALREADY_INSTALLED = 0,
        UN_INSTALLED = 1,
        LOWWER_VERSION_INSTALLED = 2,
    }

    /// <summary>
    /// STATUS_OK and UpdateMethod_NoUpdate are both 0. Only the UpdateMethod values are compared
    /// here, against the updateMethod field.
    /// </summary>
    enum TMSelfUpdateSDKUpdateInfo
    {
        STATUS_OK = 0,
        STATUS_CHECKUPDATE_FAILURE = 1,
        STATUS_CHECKUPDATE_RESPONSE_IS_NULL = 2,

        UpdateMethod_NoUpdate = 0,
        UpdateMethod_Normal = 1,
        UpdateMethod_ByPatch = 2 
    }

    /// <summary>
    /// ms_bInited is set before the GameObject is created, so Init builds at most one component per
    /// run.
    /// </summary>
    static ProgramUpdateYYB ms_instance;
    static bool ms_bInited;

    OnCheckNeedUpdateInfoDelegate m_OnCheckNeedUpdateInfoEvent;
    OnDownloadAppProgressChangedDelegate m_OnDownloadAppProgressChangedEvent;
    OnDownloadAppStateChangedDelegate m_OnDownloadAppStateChangedEvent;
    OnDownloadYYBProgressChangedDelegate m_OnDownloadYYBProgressChangedEvent;
    OnDownloadYYBStateChangedDelegate m_OnDownloadYYBStateChangedEvent;

    public static ProgramUpdateYYB Instance
    {
        get
        {
            Init();
            return ms_instance;
        }
    }

    /// <summary>
    /// Lazily creates a GameObject named "ProgramUpdateYYB" that carries this component. The
    /// Instance getter and each static Java call run Init first.
    /// </summary>
    static void Init()
    {
        if (!ms_bInited)
        {
            ms_bInited = true;
            GameObject go = new GameObject("ProgramUpdateYYB");
            ms_instance = go.AddComponent<ProgramUpdateYYB>();
        }
    }

    public static void CheckNeedUpdate()
    {
        Init();
        Debug.Log("CheckNeedUpdate");
        AndroidJavaClass c = new AndroidJavaClass("com.tencent.msdk.api.WGPlatform");
        c.CallStatic("WGCheckNeedUpdate");
    }

    /// <summary>
    /// Shares the Java method WGStartSaveUpdate with StartSaveUpdate and differs only in passing
    /// false instead of true.
    /// </summary>
    public static void StartCommonUpdate()
    {
        Init();
        Debug.Log("StartCommonUpdate");
        AndroidJavaClass c = new AndroidJavaClass("com.tencent.msdk.api.WGPlatform");
        c.CallStatic("WGStartSaveUpdate", false);
    }

    public static void StartSaveUpdate()
    {
        Init();
        Debug.Log("StartSaveUpdate");
        AndroidJavaClass c = new AndroidJavaClass("com.tencent.msdk.api.WGPlatform");
        c.CallStatic("WGStartSaveUpdate", true);
    }
}
