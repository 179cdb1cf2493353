/*
 * Checks for a newer program build at startup and applies it. A directory server is queried for a
 * version document, which is parsed into update settings, loading pictures, maintenance status and
 * resource addresses. The result is compared with the build's local version, the user is prompted,
 * and the update is dispatched to one of several methods. Every coroutine here returns
 * IEnumerable, so callers forward each yielded item and read results back through ReturnTuple
 * objects. GetDirInfoCoroutine is meant to run before UpdateCoroutine; if no directory info has
 * arrived by then, UpdateCoroutine drops into a confirm-and-retry loop. The evaluation flags are
 * static and persist across calls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.IO;
using System.Net;
using System.Text;
using PatcherSpace;

/// <summary>
/// Holds a build's version number and its display name and description, as read from the root
/// element and its description child of a version document.
/// </summary>
[System.Serializable]
public class ProgramVersionInfo : System.Object
{
    public ProgramVersionInfo(int ver, string name, string content)
    {
        version = ver;
        descriptionName = name;
        descriptionContent = content;
    }

    public int version;
    public string descriptionName;
    public string descriptionContent;
}

public static class ProgramUpdate
{
    /// <summary>
    /// NotSuccess is the value each coroutine assigns on entry, so a coroutine that stops early
    /// leaves it in place; Skip is produced only when the build is in evaluation mode and
    /// evaluation updates are off.
    /// </summary>
    public enum ProgramsUpdateRetcode
    {
        NotSuccess,
        Success,
        Skip,
        Fail
    }

    /// <summary>
    /// Carries a download's outcome from the WebClient completion callback to the polling
    /// coroutine. At most one of cancel, exception or result is filled per download.
    /// </summary>
    private class DownloadState
    {
        public Exception exception = null;
        public bool cancel = false;
        /// <summary>
        /// Volatile so the polling loop sees the callback's write; the callback sets it last, after
        /// the outcome fields are filled.
        /// </summary>
        public volatile bool done = false;
        public byte[] result;
    }

    /// <summary>
    /// Applies Timeout, in milliseconds, to every request WebClient creates, overriding the
    /// request's own default; the 100000 initial value holds unless a caller changes it.
    /// </summary>
    private class WebClientWithTimeout : WebClient
    {
        private int m_timeout = 100000;
        public int Timeout
        {
            get { return m_timeout; }
            set { m_timeout = value; }
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest w = base.GetWebRequest(uri);
            w.Timeout = Timeout;
            return w;
        }
    }

    /// <summary>
    /// Filled field by field from the version document inside UpdateCoroutine and then passed to
    /// the update-method coroutines; updateMethod, updateUrl and updateMd5 stay null when the
    /// document has no update child.
    /// </summary>
    public class VersionParam
    {
        public int newestVersion = 0;
        public string newestVersionShowName;
        public string newestVersionContent;
        public int compatibleVersion;
        public string minimumResourceVersion = null;
        public string updateMethod;
        public string updateUrl;
        public string updateMd5;
    };

    public struct MaintenanceInfo
    {
        public bool status;
        public string reason;
    }

    /// <summary>
    /// Both flags are only ever set to true in this class and are never cleared, so once a document
    /// marks the build as evaluation the state lasts for the process.
    /// </summary>
    private static bool m_isEvaluation = false;
    private static bool m_EvaluationUpdate = false;
    public static bool IsEvaluation()
    {
        return m_isEvaluation;
    }

    /// <summary>
    /// Yields a single null and then ends.
    /// </summary>
    public static IEnumerator GetDirInfoLoopCoroutine(string address, int port)
    {
        yield return null;
    }

    /// <summary>
    /// Asks the directory server for info and waits up to ten real-time seconds for it. It reports
    /// Success both on arrival and on timeout, so callers must check HasGotInfo separately, as the
    /// retry loop in UpdateCoroutine does.
    /// </summary>
    public static IEnumerable GetDirInfoCoroutine(UIPanelUpdate updatePanel, ReturnTuple<ProgramsUpdateRetcode> result)
    {
        result.value_0 = ProgramsUpdateRetcode.NotSuccess;
        StringTable stringTable = GameUpdateManager.Instance.StringTable;

        // Hides both text groups and clears progress and status, so a retry from UpdateCoroutine
        // starts from a blank panel.
        updatePanel.sub_programTextGroup.SetActive(false);
        updatePanel.sub_resourceTextGroup.SetActive(false);

        updatePanel.sub_progress.value = 0;
        updatePanel.sub_progressText.text = string.Empty;
        updatePanel.sub_programLocalVersion.text = string.Empty;
        updatePanel.sub_programNewestVersion.text = string.Empty;
        updatePanel.sub_statusText.text = string.Empty;

        // 这里先拿目录服务器地址
        System.Security.SecurityElement dir_server = PlatformConfig.GetConfig("dir_server");
        string dir_server_address = dir_server.Attributes["address"].ToString();
        // Convert.ToInt32 throws if the port attribute is not numeric; a missing attribute throws
        // NullReferenceException, and neither is caught here.
        int dir_server_port = Convert.ToInt32(dir_server.Attributes["port"].ToString());

        // An empty address or port 0 means no directory server is configured, so the check is
        // skipped and reported as Success without any request.
        if (string.IsNullOrEmpty(dir_server_address) || dir_server_port == 0)
        {
            result.value_0 = ProgramsUpdateRetcode.Success;
            yield break;
        }
        updatePanel.sub_statusText.text = stringTable["checking for update"];

        LANRAREL.IO.Session dirSession = LANRAREL.DirClient.RequestInfo(dir_server_address, dir_server_port);

        //检查目录
        // Wait until either we get a response OR we timeout
        float startWaitTime = Time.realtimeSinceStartup;
        float timeOut = 10.0f;

        while (!LANRAREL.DirClient.GetInstance().HasGotInfo())
        {
            // realtimeSinceStartup is used so the timeout keeps counting even if game time is
            // scaled or paused.
            if (Time.realtimeSinceStartup - startWaitTime > timeOut)
            {
                // Cancel the request to directory server
                LANRAREL.DirClient.AbortRequest(dirSession);
                Debug.LogWarning("get dir info time out"); 
                break;
            }
            yield return null;
        }

        result.value_0 = ProgramsUpdateRetcode.Success;
    }

    /// <summary>
    /// Main update flow. It shows the local version, obtains the newest version document from the
    /// directory client, and parses it into VersionParam, global settings and maintenance info. It
    /// then checks device memory and evaluation mode, and finally offers the update. Format errors,
    /// update failures and most install outcomes end in a message box followed by an endless wait,
    /// so the coroutine never returns past those points.
    /// </summary>
    public static IEnumerable UpdateCoroutine(UIPanelUpdate updatePanel, ReturnTuple<ProgramsUpdateRetcode> result,
                                              ReturnTuple<MaintenanceInfo> maintenanceInfo, UIPanelUpdateBackground updateBackground)
    {    
        // Outputs are reset first so that an early exit still leaves defined values for the
        // caller.
        result.value_0 = ProgramsUpdateRetcode.NotSuccess;
        maintenanceInfo.value_0.status = false;
        maintenanceInfo.value_0.reason = string.Empty;

        StringTable stringTable = GameUpdateManager.Instance.StringTable;

        updatePanel.sub_programTextGroup.SetActive(true);
        updatePanel.sub_resourceTextGroup.SetActive(false);

        updatePanel.sub_progress.value = 0;
        updatePanel.sub_progressText.text = string.Empty;
        updatePanel.sub_programLocalVersion.text = string.Empty;
        updatePanel.sub_programNewestVersion.text = string.Empty;
        updatePanel.sub_statusText.text = string.Empty;

        //程序信息获取
        ProgramVersionInfo localVersionInfo = GetProgramCurrentVersionInfo();

        updatePanel.sub_programLocalVersion.text = localVersionInfo.descriptionName;
        Debug.Log(string.Format("local version: {0}", localVersionInfo.version));

        updatePanel.sub_statusText.text = stringTable["checking for update"];

        string newestVersionInfo = null;

        // If GetDirInfoCoroutine already succeeded, the cached version string is used; otherwise
        // the user must confirm a retry. There is no retry limit, so the loop runs until a version
        // string arrives.
        if (LANRAREL.DirClient.GetInstance().HasGotInfo())
        {
            newestVersionInfo = LANRAREL.DirClient.GetInstance().GetVersion();
        }
        else
        {
            while (newestVersionInfo == null)
            {
                // Get version failed, we allow user to retry
                ReturnTuple<UpdateMessageBox.MessageBoxResult> msgBoxRet = new ReturnTuple<UpdateMessageBox.MessageBoxResult>();
                foreach (var j in UpdateMessageBox.Pop(stringTable["failed to check for update. click confirm to retry"], UpdateMessageBox.MessageBoxType.OK, msgBoxRet)) {
                    yield return j;
                }

                ReturnTuple<ProgramsUpdateRetcode> getDirInfoResult = new ReturnTuple<ProgramsUpdateRetcode>();

                foreach (var j in GetDirInfoCoroutine(updatePanel, getDirInfoResult)) {
                    yield return j;
                }

                // The Success code alone is not enough, because GetDirInfoCoroutine also reports
                // Success on timeout.
                if (getDirInfoResult.value_0 == ProgramsUpdateRetcode.Success && LANRAREL.DirClient.GetInstance().HasGotInfo())
                {
                    newestVersionInfo = LANRAREL.DirClient.GetInstance().GetVersion();
                }
            }
        }

        Exception error = null;
        int lowendMemSize = 0;
        var versionParam = new VersionParam();
        try
        {
            // Required attributes and children are read without null checks, so a missing one
            // raises NullReferenceException. That exception is caught below along with XML syntax,
            // format and overflow errors and treated as a malformed document; other exception
            // types propagate.
            System.Security.SecurityElement versionDoc = Mono.Xml.MonoSecurityElement.FromString(newestVersionInfo);
            System.Security.SecurityElement verNode = versionDoc;
            versionParam.newestVersion = Convert.ToInt32(verNode.Attributes["value"].ToString());
            // A compatible_version that fails to parse leaves 0, so with any positive local
            // version the user may decline the update.
            int.TryParse(verNode.Attributes["compatible_version"].ToString(), out versionParam.compatibleVersion);

            // Evaluation mode turns on if the document says so or if evaluation_version equals the
            // local description name, for example both being the same display string.
            if (verNode.Attributes["evaluation"] != null && verNode.Attributes["evaluation"].ToString() == "true")
            {
                m_isEvaluation = true;
            }
            if (verNode.Attributes["evaluation_version"] != null)
            {
                GameUpdateManager.Instance.EvaluationVersion = verNode.Attributes["evaluation_version"].ToString();
                if(GameUpdateManager.Instance.EvaluationVersion == localVersionInfo.descriptionName)
                {
                    m_isEvaluation = true;
                }
            }
            if (verNode.Attributes["evaluation_update"] != null && verNode.Attributes["evaluation_update"].ToString() == "true")
            {
                m_EvaluationUpdate = true;
            }
            versionParam.minimumResourceVersion = verNode.Attributes["minimum_resource_version"].ToString();
            if (verNode.Attributes["lowend_memsize"] != null)
            {
                lowendMemSize = int.Parse(verNode.Attributes["lowend_memsize"].ToString());
            }

            if(verNode.Attributes["log_level"] != null)
            {
                int loglevel = Convert.ToInt32(verNode.Attributes["log_level"].ToString());
                // Values outside 0 to 5 are ignored and leave the current log level unchanged.
                if(loglevel >= 0 && loglevel <= 5)
                {
                    EntryPoint.Instance.WriteLogLevel = (ECLogLevel)loglevel;
                }
            }

            if(verNode.Attributes["ios_official"] != null && verNode.Attributes["ios_official"].ToString() == "true")
            {
                EntryPoint.Instance.isiOSOfficial = true;
            }


            // Without an update child the update fields stay null, and UpdateProgram would then
            // throw on the null method if an update is offered.
            System.Security.SecurityElement programUpdateNode = verNode.SearchForChildByTag("update");            
            if (null != programUpdateNode)
            {
                versionParam.updateMethod = programUpdateNode.Attributes["method"].ToString();
                string url = string.Empty;
                if (programUpdateNode.Attributes.Contains("url"))
                {
                    url = programUpdateNode.Attributes["url"].ToString();
                }
                versionParam.updateUrl = url;
                if (programUpdateNode.Attributes.Contains("md5"))
                {
                    versionParam.updateMd5 = programUpdateNode.Attributes["md5"].ToString();
                }
            }

            versionParam.newestVersionShowName = verNode.SearchForChildByTag("description").Attributes["name"].ToString();
            versionParam.newestVersionContent = verNode.SearchForChildByTag("description").Attributes["content"].ToString();

            // Maintenance status is true only for the exact string "true"; any other value means
            // not in maintenance.
            maintenanceInfo.value_0.status = verNode.SearchForChildByTag("maintenance").Attributes["status"].ToString() == "true";
            maintenanceInfo.value_0.reason = verNode.SearchForChildByTag("maintenance").Attributes["reason"].ToString();
            
            System.Security.SecurityElement resUpdateNode = verNode.SearchForChildByTag("resource_update");
            GameUpdateManager.Instance.Packext = resUpdateNode.Attributes["packext"].ToString();
            GameUpdateManager.Instance.Project = resUpdateNode.Attributes["project"].ToString();
            GameUpdateManager.Instance.Address = resUpdateNode.Attributes["address"].ToString();

            // Optional resource attributes are copied only when present, so values already in
            // GameUpdateManager survive otherwise.
            object backupAddr =  resUpdateNode.Attributes["backup_address"];
            if (backupAddr != null)
                GameUpdateManager.Instance.BackupAddress = backupAddr.ToString();

            object backupIP = resUpdateNode.Attributes["backup_ip"];
            if (backupIP != null)
                GameUpdateManager.Instance.BackupIP = backupIP.ToString();
            
            object annAddr =  resUpdateNode.Attributes["announcement_address"];
            if (annAddr != null)
                GameUpdateManager.Instance.AnnouncementAddress = annAddr.ToString();
            
            System.Security.SecurityElement loadingPictures = verNode.SearchForChildByTag("loading_pictures");
            if (loadingPictures != null)
            {
                var picUrls = new List<string>();
                var picTexts = new List<List<string>>();
                var pictures = loadingPictures.Children;
                // 宠物相关的界面，剧情过场，战斗开场等
                var petUrls = new List<string>();
                // 世界地图，新区，新世界等
                var worldUrls = new List<string>();
                // 背景图，版本界面，主线界面等
                var bgUrls = new List<string>();
                var petTexts = new List<List<string>>();
                var worldTexts = new List<List<string>>();
                var bgTexts = new List<List<string>>();
                // Non-element children are logged and skipped. Each element's text children are
                // gathered in order, and pictures whose type is not 1, 2 or 3 are dropped, along
                // with their texts.
                for (int i = 0; i < pictures.Count; ++i)
                {
                    var pic = pictures[i] as System.Security.SecurityElement;
                    if (pic != null)
                    {
                        var url = pic.Attributes["url"].ToString();
                        var textStrings = new List<string>();
                        var texts = pic.Children;
                        for (int j = 0; j < texts.Count; ++j)
                        {
                            var txt = texts[j] as System.Security.SecurityElement;
                            if (txt != null)
                            {
                                var content = txt.Attributes["content"].ToString();
                                textStrings.Add(content);
                            }
                        }

                        // int.Parse throws FormatException on a non-numeric type, which is treated
                        // as a malformed document by the catch below.
                        var picType = int.Parse(pic.Attributes["type"].ToString());
                        if (picType == 1)
                        {
                            petUrls.Add(url);
                            petTexts.Add(textStrings);
                        }
                        else if (picType == 2)
                        {
                            worldUrls.Add(url);
                            worldTexts.Add(textStrings);
                        }
                        else if (picType == 3)
                        {
                            bgUrls.Add(url);
                            bgTexts.Add(textStrings);
                        }
                    }
                    else
                    {
                        Debug.LogWarning("pic == null");
                    }
                }

                // 加载图的顺序：
                //   加载刚开始：宠物相关的图片轮流播放，第一张是裸身版本，等资源加载完成后，显示对应的装备版本
                //   宠物图loaded后：世界图随机1～2张，显示完1～2张后宠物相关的显示装备版本
                //   世界图loaded后：背景图随机2～3张，循环
                picUrls.AddRange(petUrls);
                picUrls.AddRange(worldUrls);
                picUrls.AddRange(bgUrls);
                picTexts.AddRange(petTexts);
                picTexts.AddRange(worldTexts);
                picTexts.AddRange(bgTexts);
                updateBackground.SetLoadingPictures(picUrls, picTexts, petUrls.Count, petUrls.Count + worldUrls.Count);
            }
            else
            {
                Debug.LogWarning("loadingPictures == null");
            }
        }
        catch (XmlSyntaxException e)
        {
            error = e;
        }
        catch (NullReferenceException e)
        {
            error = e;
        }
        catch (FormatException e)
        {
            error = e;
        }
        catch (OverflowException e)
        {
            error = e;
        }
        // A malformed document shows an error box with no buttons and then waits float.MaxValue
        // seconds, so the update never proceeds past this point.
        if (error != null)
        {
            Debug.LogWarning("version.xml has format error");
            Debug.LogException(error);
            foreach (var j in UpdateMessageBox.Pop(stringTable["update server has error"], UpdateMessageBox.MessageBoxType.None)) {
                yield return j;
            }
            yield return new WaitForSeconds(float.MaxValue);
        }

        // Emulators skip the memory check by zeroing the threshold.
        if (ECGameUtility.exp_isAndroidEmulator())
        {
            lowendMemSize = 0;
        }
        // Unity reports systemMemorySize in megabytes, so a threshold of 1536 on a 1024 MB device
        // shows the notice and exits the game.
        if (lowendMemSize > 0 && SystemInfo.systemMemorySize < lowendMemSize)
        {
            ReturnTuple<UpdateMessageBox.MessageBoxResult> msgBoxRet = new ReturnTuple<UpdateMessageBox.MessageBoxResult>();
            string msg = "Sorry, your mobile may not reach the minimum configuration for running this game, the program is about to exit.";
            foreach (var j in UpdateMessageBox.Pop(stringTable[msg], UpdateMessageBox.MessageBoxType.OK, msgBoxRet)) {
                yield return j;
            }
            Debug.LogError("Failed to initialize game, mobile cannot reach the minimum configuration for running this game. " + lowendMemSize + ":" + SystemInfo.systemMemorySize);
            EntryPoint.ExitGame();
            yield break;
        }
        
        // Evaluation builds without evaluation_update return Skip before the minimum resource
        // version is stored or any version comparison is made.
        if(m_isEvaluation && !m_EvaluationUpdate)
        {
            result.value_0 = ProgramsUpdateRetcode.Skip;
            yield break;
        }

        // VersionInfo.FromString is given the minimum_resource_version string, read earlier as a
        // required attribute.
        GameUpdateManager.Instance.MinimumResourceVersion = PatcherSpace.Patcher.VersionInfo.FromString(versionParam.minimumResourceVersion);

        updatePanel.sub_programNewestVersion.text = versionParam.newestVersionShowName;

        //程序需要更新
        if (versionParam.newestVersion > localVersionInfo.version) 
        {
			//这时候才去清理launcher的解压目录
			PatcherSpace.Launcher.instance().ClearTempDir(versionParam.newestVersion, makeLauncherTempDir());

            // Each pass through the loop below re-shows the choice box. Accepting breaks out to
            // install. Declining either returns Success, when the local version is at least
            // compatible_version, or shows "must update" and asks again. Example: local 100,
            // newest 105, compatible 103 forces the update; with compatible 100, declining
            // continues with the old build.
            Debug.Log(string.Format("has new version: {0}", versionParam.newestVersion));

            //弹出确认
            while (true)
            {
                ReturnTuple<bool> chooseWhetherUpdateResult = new ReturnTuple<bool>();
                string title = String.Format(stringTable["newest version is {0}"], versionParam.newestVersionShowName);
                foreach (var j in UpdateChooseBox.ChooseWhetherUpdate(title, versionParam.newestVersionContent, chooseWhetherUpdateResult))
                {
                    yield return j;
                }
                if (chooseWhetherUpdateResult.value_0) break;

                //取消的时候
                if (versionParam.compatibleVersion > localVersionInfo.version)
                {
                    ReturnTuple<UpdateMessageBox.MessageBoxResult> msgBoxRet = new ReturnTuple<UpdateMessageBox.MessageBoxResult>();
                    foreach (var j in UpdateMessageBox.Pop(stringTable["must update"], UpdateMessageBox.MessageBoxType.OK, msgBoxRet))
                    {
                        yield return j;
                    }
                }
                else
                {
                    result.value_0 = ProgramsUpdateRetcode.Success;
                    yield break;
                }
            }

            // UpdateProgram overwrites result, and only a Fail value shows the failure box and
            // halts here; other values return to the caller.
            foreach (var j in UpdateProgram(versionParam, updatePanel, result))
            {
                yield return j;
            }
            if (result.value_0 == ProgramsUpdateRetcode.Fail)
            {
                Debug.Log("UpdateCoroutine failed");
                foreach (var j in UpdateMessageBox.Pop(stringTable["update failed"], UpdateMessageBox.MessageBoxType.None)) {
                    yield return j;
                }
                yield return new WaitForSeconds(float.MaxValue);
            }
        }
        else //无更新的话
        {
            PatcherSpace.Launcher.instance().ClearTempDir(makeLauncherTempDir());
        }
    }

    /// <summary>
    /// Launcher working directory under the assets path; both ClearTempDir calls and the install
    /// configuration use this same path.
    /// </summary>
    private static string makeLauncherTempDir()
    {
        return Path.Combine(EntryPoint.Instance.AssetsPath, "temp/launcher");
    }

    /// <summary>
    /// Reads config/local_version.xml from streaming assets and returns the root element's value
    /// attribute as an integer; a missing attribute or bad number throws.
    /// </summary>
    public static int GetProgramCurrentVersion()
    {
        string fileText = StreamingAssetHelper.ReadFileText(Path.Combine("config", "local_version.xml"));
        System.Security.SecurityElement versionDoc = Mono.Xml.MonoSecurityElement.FromString(fileText);
        System.Security.SecurityElement verNode = versionDoc;
        return Convert.ToInt32(verNode.Attributes["value"].ToString());
    }

    /// <summary>
    /// Same source as GetProgramCurrentVersion, but it also reads name and content from the
    /// description child, which must exist or a NullReferenceException is thrown.
    /// </summary>
    public static ProgramVersionInfo GetProgramCurrentVersionInfo()
    {
        ProgramVersionInfo versionInfo = null;
        string fileText = StreamingAssetHelper.ReadFileText(Path.Combine("config", "local_version.xml"));
        System.Security.SecurityElement versionDoc = Mono.Xml.MonoSecurityElement.FromString(fileText);
        System.Security.SecurityElement verNode = versionDoc;
        versionInfo = new ProgramVersionInfo(Convert.ToInt32(verNode.Attributes["value"].ToString()),
                                             verNode.SearchForChildByTag("description").Attributes["name"].ToString(),
                                             verNode.SearchForChildByTag("description").Attributes["content"].ToString());
        return versionInfo;
    }

    /// <summary>
    /// Reads the program_get_version platform config; only get_by_url is handled. Because this is
    /// an iterator, the exception for other methods is raised on the first MoveNext, not at the
    /// call.
    /// </summary>
    private static IEnumerable GetProgramNewestVersionInfo(ReturnTuple<bool, string> result)
    {
        result.value_0 = false;

        System.Security.SecurityElement config = PlatformConfig.GetConfig("program_get_version");
        string method = config.Attributes["method"].ToString();
        if (method == "get_by_url")
        {
			foreach (var j in GetProgramVersionByUrl(config.Attributes["url"].ToString(), result)) {
				yield return j;
			}
        } else {
			throw new Exception("unsupported program_get_version method: " + method);
		}
    }

    /// <summary>
    /// Starts an asynchronous download with a 35 second timeout and polls once per frame until the
    /// completion callback sets done. On success the body is decoded as UTF-8 into value_1 and
    /// value_0 becomes true. On cancel or error only warnings are logged, and value_0 keeps
    /// whatever the caller set.
    /// </summary>
    private static IEnumerable GetProgramVersionByUrl(string url, ReturnTuple<bool, string> result)
    {
        WebClientWithTimeout webClient = new WebClientWithTimeout();
        webClient.Timeout = 35000;
        DownloadState downloadState = new DownloadState();
        webClient.DownloadDataCompleted += (object sender, DownloadDataCompletedEventArgs arg) => {
            if (arg.Cancelled)
            {
                downloadState.cancel = true;
            }
            else if (arg.Error != null)
            {
                downloadState.exception = arg.Error;
            }
            else
            {
                downloadState.result = arg.Result;
            }
            downloadState.done = true;
        };
        webClient.DownloadDataAsync(new Uri(PatcherSpace.Utility.AddRandomParamToUrl(url)));
        while (!downloadState.done)
        {
            yield return null;
        }
        if (!downloadState.cancel && downloadState.exception == null)
        {
            result.value_1 = System.Text.Encoding.UTF8.GetString(downloadState.result);
            result.value_0 = true;
        }
        else
        {
            Debug.LogWarning("Failed to download version file: " + url);
            if (downloadState.exception != null)
            {
                Debug.LogWarning(downloadState.exception.ToString());
            }
        }
    }

    /// <summary>
    /// Chooses the update path from the update element's method string. open_url and msg show a
    /// message box with no buttons and then wait forever, with msg using updateUrl as the message
    /// text. yyb and pop_yyb delegate to ProgramUpdateYYB with the same result holder, and any
    /// other value, including null, throws.
    /// </summary>
    private static IEnumerable UpdateProgram(VersionParam versionParam, UIPanelUpdate updatePanel, ReturnTuple<ProgramsUpdateRetcode> result)
    {
        result.value_0 = ProgramsUpdateRetcode.NotSuccess;
        string method = versionParam.updateMethod;
        if (method == "install")
        {
            foreach (var j in InstallCoroutine(versionParam, updatePanel, result)) {
                yield return j;
            }
        }
        else if (method == "open_url")
        {
            OpenUrl(versionParam.updateUrl);
            StringTable stringTable = GameUpdateManager.Instance.StringTable;

            foreach (var j in UpdateMessageBox.Pop(stringTable["waiting for finish update"], UpdateMessageBox.MessageBoxType.None)) {
                yield return j;
            }
            yield return new WaitForSeconds(float.MaxValue);
        }
        else if (method == "yyb")
        {
            foreach (var j in ProgramUpdateYYB.UpdateCoroutine(versionParam, updatePanel, result)) {
                yield return j;
            }
        }
        else if (method == "pop_yyb")
        {
            foreach (var j in ProgramUpdateYYB.PopYYBCoroutine(versionParam, updatePanel, result)) {
                yield return j;
            }
        }
        else if (method == "msg")
        {
            foreach (var j in UpdateMessageBox.Pop(versionParam.updateUrl, UpdateMessageBox.MessageBoxType.None)) {
                yield return j;
            }
            yield return new WaitForSeconds(float.MaxValue);
        }
        else
        {
            throw new Exception("unsupported program_update method: " + method);
        }
    }

    private static void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Divides by 1024 until the value is below 1024 or the largest unit is reached. For example,
    /// 1536 becomes "1.5 KB", and 5 TB stays in GB as "5120.0 GB".
    /// </summary>
    private static string FormatFileSize(long size)
    {
        string[] units = new string[]{
            "B", "KB", "MB", "GB"
        };
        double tmp = size;
        int index = 0;
        for (; tmp >= 1024 && index + 1 < units.Length; ++index, tmp /= 1024);
        return string.Format("{0:0.0} {1}", tmp, units[index]);
    }

    /// <summary>
    /// Runs the launcher install for Windows player, Windows editor and Android, and sets Fail only
    /// for other platforms. Progress, status and byte counts are copied to the panel once per frame
    /// until the launcher is idle, then the launcher error code picks the final message.
    /// </summary>
    private static IEnumerable InstallCoroutine(VersionParam versionParam, UIPanelUpdate updatePanel, ReturnTuple<ProgramsUpdateRetcode> result)
    {
        result.value_0 = ProgramsUpdateRetcode.NotSuccess;
        StringTable stringTable = GameUpdateManager.Instance.StringTable;

        if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.Android) {
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor) {
        } else {
			updatePanel.sub_statusText.text = stringTable["auto update not supported"];
            foreach (var j in UpdateMessageBox.Pop(stringTable["auto update not supported, please update manually"], UpdateMessageBox.MessageBoxType.OK))
            {
                yield return j;
            }
			result.value_0 = ProgramsUpdateRetcode.Fail;
            yield break;
		}

        yield return null;

		// Assigned field by field without a constructor, with the target version, pack address and
		// MD5 taken from the version document.
		LauncherConfig config;
        config.resourcePath = EntryPointParam.AssetsPath;
        config.stringTable = stringTable;
        config.targetVersion = versionParam.newestVersion;
        config.packAddress = versionParam.updateUrl;
        config.packMd5 = versionParam.updateMd5;
		config.tempDir = makeLauncherTempDir();

        Launcher launcher = Launcher.instance();
        launcher.init(config);
		// Install errors are only logged; the outcome is read afterwards from getErrorCode.
		launcher.startInstall(e => { Debug.LogException(e); });
        int toFinish = 2; // 需要额外的一帧更新之后，状态才会正常
        while (toFinish > 0)
        {
            // The counter drops on every idle poll, and those polls need not be consecutive.
            if (!launcher.isBusy())
            {
                --toFinish;
            }
			updatePanel.sub_progress.value = (float)launcher.getTotalProgress();
            updatePanel.sub_statusText.text = launcher.getStatusText();
            long totalUpdateSize = launcher.getUpdateTotalSize();
            if (totalUpdateSize > 0)
            {
                // Downloaded bytes are estimated as total times progress; a total of 2048 at
                // progress 0.5 shows "1.0 KB/2.0 KB".
                updatePanel.sub_progressText.text = FormatFileSize((long)(totalUpdateSize * launcher.getTotalProgress())) + "/" + FormatFileSize(totalUpdateSize);
            }
            else
            {
                updatePanel.sub_progressText.text = string.Empty;
            }
            yield return null;
        }
        Launcher.ErrorCode errorCode = launcher.getErrorCode();
        // Success is set before the switch, so an error code without a case returns Success to the
        // caller.
        result.value_0 = ProgramsUpdateRetcode.Success;
        switch (errorCode)
        {
            case Launcher.ErrorCode.OK:
                {
                    // On the Windows player a successful install exits the game; editor and
                    // Android instead show a waiting box and hold forever.
                    if (Application.platform == RuntimePlatform.WindowsPlayer)
                    {
                        EntryPoint.ExitGame();
                    }
                    else if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        foreach (var j in UpdateMessageBox.Pop(GameUpdateManager.Instance.GetString("waiting for finish install"), UpdateMessageBox.MessageBoxType.None))
                        {
                            yield return j;
                        }

                        yield return new WaitForSeconds(float.MaxValue);
                    }
                    else if (Application.platform == RuntimePlatform.Android)
                    {
                        foreach (var j in UpdateMessageBox.Pop(GameUpdateManager.Instance.GetString("waiting for finish install"), UpdateMessageBox.MessageBoxType.None))
                        {
                            yield return j;
                        }

                        yield return new WaitForSeconds(float.MaxValue);
                    }
                    break;
                }
            case Launcher.ErrorCode.Fail:
                {
                    foreach (var j in UpdateMessageBox.Pop(GameUpdateManager.Instance.GetString("update failed"), UpdateMessageBox.MessageBoxType.None))
                    {
                        yield return j;
                    }
                    yield return new WaitForSeconds(float.MaxValue);
                    break;
                }
            case Launcher.ErrorCode.NoSpace:
                {
                    foreach (var j in UpdateMessageBox.Pop(GameUpdateManager.Instance.GetString("no disk space"), UpdateMessageBox.MessageBoxType.None))
                    {
                        yield return j;
                    }
                    yield return new WaitForSeconds(float.MaxValue);
                    break;
                }
        }
    }
}
