/*
 * Downloads and verifies the Android OBB file by polling Java methods on the current Unity
 * activity. UpdateCoroutine binds that activity into the static m_jo, which every helper reads;
 * the helpers fall back to defaults while it is null. UpdateCoroutine then runs RunPatcherStage
 * again and again until a stage sets the result to nonzero. Each stage refreshes the update panel
 * every half second. When the download completes, Verify compares the file's MD5 against a
 * reference stored in streaming assets. It skips the hash when the file's write time matches a
 * flag saved after the last successful check. ObbChecker does the hashing on a worker thread.
 */
using System;
using System.IO;
using System.Collections;
using ObveTec.Crypto;
using PatcherSpace;
using System.Threading;

public static class OBBUpdate
{
    /// <summary>
    /// IsOBBComplete depends on this numbering. Values up to STATE_DOWNLOADING (4) mean the
    /// download is still in progress. Any value above 4, including the paused and failed states,
    /// ends polling.
    /// </summary>
    enum OBBState
    {
        STATE_IDLE = 1,
        STATE_FETCHING_URL = 2,
        STATE_CONNECTING = 3,
        STATE_DOWNLOADING = 4,
        STATE_COMPLETED = 5,
        STATE_PAUSED_NETWORK_UNAVAILABLE = 6,
        STATE_PAUSED_BY_REQUEST = 7,
        STATE_PAUSED_WIFI_DISABLED_NEED_CELLULAR_PERMISSION = 8,
        STATE_PAUSED_NEED_CELLULAR_PERMISSION = 9,
        STATE_PAUSED_WIFI_DISABLED = 10,
        STATE_PAUSED_NEED_WIFI = 11,
        STATE_PAUSED_ROAMING = 12,
        STATE_PAUSED_NETWORK_SETUP_FAILURE = 13,

        STATE_PAUSED_SDCARD_UNAVAILABLE = 14,

        STATE_FAILED_UNLICENSED = 15,
        STATE_FAILED_FETCHING_URL = 16,

        STATE_FAILED_SDCARD_FULL = 17,
        STATE_FAILED_CANCELED = 18,

        STATE_FAILED = 19
    }

    /// <summary>
    /// UpdateCoroutine sets both fields and clears them when it ends or when binding fails. While
    /// they are null, the getters return defaults and StartDownloadOBB does nothing.
    /// </summary>
    static UnityEngine.AndroidJavaClass m_jc = null;
    static UnityEngine.AndroidJavaObject m_jo = null;
    
    static int GetOBBState()
    {
        // Without a Java object the state defaults to STATE_COMPLETED, so the polling loop stops
        // after its first pass.
        int obbState = (int)OBBState.STATE_COMPLETED;
        if (m_jo != null)
            obbState = m_jo.Call<int>("getObbState");
        return obbState;
    }

    static bool IsOBBComplete(int obbState)
    {
        // For example, 4 (downloading) gives false, while 5 (completed) and 19 (failed) both give
        // true.
        return obbState > (int)OBBState.STATE_DOWNLOADING;
    }

    static bool IsOBBComplete()
    {
        return IsOBBComplete(GetOBBState());
    }

    static string GetOBBStatusText()
    {
        string statusText = string.Empty;
        if (m_jo != null)
            statusText = m_jo.Call<string>("getObbStatusText");
        return statusText;
    }

    static string GetOBBProgressText()
    {
        string progressText = string.Empty;
        if (m_jo != null)
            progressText = m_jo.Call<string>("getObbProgressText");
        return progressText;
    }

    static string GetOBBDownloadSpeedText()
    {
        string downloadSpeedText = string.Empty;
        if (m_jo != null)
            downloadSpeedText = m_jo.Call<string>("getObbDownloadSpeedText");
        return downloadSpeedText;
    }

    static float GetOBBProgress()
    {
        float progress = 0;
        if (m_jo != null)
            progress = m_jo.Call<float>("getObbProgress");
        return progress;
    }

    static void StartDownloadOBB()
    {
        if (m_jo != null)
            m_jo.Call("connectObbServer");
    }

    static string GetOBBFileHashCode()
    {
        try
        {
            // TrimEnd drops trailing whitespace, such as a final newline, so the text can be
            // compared with the computed hex digest.
            return StreamingAssetHelper.ReadFileText("res_base/obb_md5.txt").TrimEnd();
        }
        catch (IOException)
        {
            UnityEngine.Debug.LogError("IOException obb_md5.txt");
        }
        catch (System.IO.IsolatedStorage.IsolatedStorageException)
        {
            UnityEngine.Debug.LogError("IsolatedStorageException obb_md5.txt");
        }
        catch (NullReferenceException)
        {
            UnityEngine.Debug.LogError("NullReferenceException obb_md5.txt");
        }

        // Reached only after one of the three caught exceptions; any other exception propagates to
        // the caller.
        return string.Empty;
    }

    public static IEnumerable UpdateCoroutine(UIPanelUpdate updatePanel, ReturnTuple<int> result)
    {
        try
        {
            // Binding fails where these Java classes are unavailable. The catch then clears both
            // fields and ends the coroutine before the panel is touched.
            m_jc = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_jo = m_jc.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
        }
        catch (Exception)
        {
            m_jc = null;
            m_jo = null;
            yield break;
        }

        updatePanel.sub_programTextGroup.SetActive(false);
        updatePanel.sub_resourceTextGroup.SetActive(true);
        updatePanel.sub_resourceLocalVersion.text = string.Empty;
        updatePanel.sub_resourceNewestVersion.text = string.Empty;
        updatePanel.sub_progress.value = 0;
        updatePanel.sub_statusText.text = string.Empty;
        updatePanel.sub_progressText.text = string.Empty;
        updatePanel.gameObject.SetActive(true);

        // The first stage passes no action, so it only watches whatever download is already under
        // way.
        foreach (var item in RunPatcherStage(updatePanel, null, result))
            yield return item;

        // A result of 0 restarts the download through connectObbServer. That covers a final state
        // other than completed, and also a hash mismatch, although EntryPoint.KillMe is called
        // first in that case. The loop ends normally only when a stage sets 1.
        while(result.value_0 == 0)
            foreach (var item in RunPatcherStage(updatePanel, StartDownloadOBB, result))
                yield return item;

        m_jc = null;
        m_jo = null;
    }

    private static IEnumerable RunPatcherStage(UIPanelUpdate updatePanel, Action stageAction, ReturnTuple<int> result)
    {
        // Reset to 0 so that only a completed and verified download below can set it to 1.
        result.value_0 = 0;
        if (stageAction != null)
            stageAction();

        // One frame passes after the action and before the first state read.
        yield return null;
        int obbState = (int)OBBUpdate.OBBState.STATE_IDLE;
        do
        {
            obbState = GetOBBState();
            updatePanel.sub_progress.value = GetOBBProgress();
            if (obbState == (int)OBBUpdate.OBBState.STATE_DOWNLOADING)
                updatePanel.sub_statusText.text = GetOBBStatusText() + GetOBBDownloadSpeedText();
            else
                updatePanel.sub_statusText.text = GetOBBStatusText();
            updatePanel.sub_progressText.text = GetOBBProgressText();
            // Polls twice a second. The loop condition tests the state that was read at the top of
            // this pass.
            yield return new UnityEngine.WaitForSeconds(0.5f);
        } while (!IsOBBComplete(obbState));

        if (obbState == (int)OBBState.STATE_COMPLETED)
        {
            UnityEngine.Debug.Log("Status: " + GetOBBStatusText());

            string obbHashReference = OBBUpdate.GetOBBFileHashCode();
            string localObbPath = ECGameInst.GetOBBDirPath() + "/" + ECGameInst.GetOBBFileName();


            //检查Obb的校验值
            ReturnTuple<bool> bIsObbInvalid = new ReturnTuple<bool>();
            // bIsObbInvalid receives Verify's result, which is true when the file passed, either
            // by hash or by an unchanged write time.
            foreach (var item in Verify(updatePanel, localObbPath, obbHashReference, bIsObbInvalid))
                yield return item;

            if (bIsObbInvalid.value_0)
            {
                result.value_0 = 1;
            }
            else
            {
                // On a failed check the user is told, the local OBB is deleted and
                // EntryPoint.KillMe is called.
                result.value_0 = 0;
                foreach (var item in UpdateMessageBox.Pop(GameUpdateManager.Instance.StringTable["obb file invalid"], UpdateMessageBox.MessageBoxType.OK))
                    yield return item;
                File.Delete(localObbPath);
                EntryPoint.KillMe();
            }
        }
        else
        {
            // A paused or failed final state shows the Java-side status text and leaves the result
            // at 0, which makes UpdateCoroutine call connectObbServer again.
            result.value_0 = 0;
            UnityEngine.Debug.Log(obbState);
            UnityEngine.Debug.Log("Status: " + GetOBBStatusText());
            foreach (var item in UpdateMessageBox.Pop(GetOBBStatusText(), UpdateMessageBox.MessageBoxType.OK))
                yield return item;
        }
    }

    private static IEnumerable Verify(UIPanelUpdate updatePanel,string localObbPath, string obbHashReference, ReturnTuple<bool> result)
    {
        // After a successful hash, this flag file stores the OBB's last write time as text. Later
        // runs can then skip hashing a file that has not changed.
        string path = EntryPoint.Instance.AssetsPath + "/obb_write_time.flag";
        string lastStamp = File.Exists(path) ? File.ReadAllText(path) : string.Empty, curStamp = File.Exists(localObbPath) ? File.GetLastWriteTime(localObbPath).ToString() : string.Empty;
        if (curStamp != lastStamp)
        {
            // 如果obb文件的时间戳和存档的时间戳不同，则校验obb文件
            updatePanel.sub_progressText.text = string.Empty;
            updatePanel.sub_statusText.text = string.Format(GameUpdateManager.Instance.StringTable["validate obb progress"], 0f);
            result.value_0 = false;
            ObbChecker checker = new ObbChecker();
            checker.startCheck(localObbPath, obbHashReference);
            // The loop needs two passes that see the checker idle, so progress is shown at least
            // once more after the worker thread is first seen to have ended.
            int toFinish = 2;
            while(toFinish > 0) {
                if (!checker.isBusy()) {
                    --toFinish;
                }
                var curProgress = checker.CurProgress;
                updatePanel.sub_progress.value = curProgress;
                // The progress is scaled by 100 for display. For example, a CurProgress of 0.37 is
                // passed to the format string as 37.
                updatePanel.sub_statusText.text = string.Format(GameUpdateManager.Instance.StringTable["validate obb progress"], curProgress * 100);
                yield return null;
            }
            result.value_0 = checker.IsObbValid;
            if (result.value_0) {
                // The stamp is written only after a successful hash, so a file that failed is
                // hashed again on the next check.
                File.WriteAllText(path, File.GetLastWriteTime(localObbPath).ToString());
            }
        }
        else
        {
            result.value_0 = true;
            yield break;
        }
    }

    /// <summary>
    /// Runs one MD5 check on a worker thread. The caller polls isBusy and CurProgress, then reads
    /// IsObbValid after the thread has ended. The worker writes progress and the result into
    /// volatile fields, and the polling coroutine reads them.
    /// </summary>
    public sealed class ObbChecker
    {
        private Thread m_curThread = null;

        private volatile float m_fVerifyProgress = 0f;
        /// <summary>
        /// Starts true and is replaced by the worker's result. VerifyFileMd5 returns false on any
        /// exception, so a missing or unreadable file counts as invalid.
        /// </summary>
        private volatile bool m_bObbIsValid = true;
        /// <summary>
        /// Guards m_curThread, which both the calling thread and the worker's finally block change.
        /// </summary>
        private object m_threadLock = new object();

        private static Action<Exception> ke;

        public ObbChecker()
        {
        }

        /// <summary>
        /// 创建新线程校验Obb.
        /// </summary>
        /// <param name="obbPath"></param>
        /// <param name="hashcode"></param>
        /// <returns></returns>
        public bool startCheck(string obbPath, string hashcode)
        {
            Action<float> progressListener = (float progress) =>
            {
                m_fVerifyProgress = progress;
            };
            // Returns false without starting anything if a check is already running on this
            // instance.
            return startThread(() =>
            {
                m_bObbIsValid = VerifyFileMd5(obbPath, hashcode, progressListener);
            }, (Exception e) => 
            {
                UnityEngine.Debug.LogException(e);
            });
        }

        public bool isBusy()
        {
            lock(m_threadLock) {
                // False before startCheck has run, and again after the worker clears m_curThread
                // in its finally block.
                return m_curThread != null && m_curThread.IsAlive;
            }
        }

        public float CurProgress
        {
            get { return m_fVerifyProgress; }
        }

        public bool IsObbValid
        {
            get { return m_bObbIsValid; }
        }

		private bool startThread(ThreadStart func, Action<Exception> exceptionHandler = null)
		{
            lock(m_threadLock) 
            {
			    if(m_curThread == null || !m_curThread.IsAlive) 
                {
                    // Wraps func so that exceptions go to the handler instead of escaping the
                    // thread, and so that m_curThread is cleared on every exit path.
                    ThreadStart threadFunc = () =>
                    {
                        try {
                            func();
                        }
                        catch (Exception e) {
                            if (exceptionHandler != null)
                                exceptionHandler(e);
                        }
                        finally {
                            lock (m_threadLock) {
                                m_curThread = null;
                            }
                        }
                    };
                    // The thread is assigned and started while the lock is held, so isBusy never
                    // sees a thread that was created but not yet started.
                    m_curThread = new Thread(threadFunc);
				    m_curThread.Start();
				    return true;
			    }
			    else
				    return false;

            }
		}

        //API threads
        private bool VerifyFileMd5(string filePath, string md5, Action<float> progressListener)
        {
            try {
                using (FileStream fs = File.Open(filePath, FileMode.Open))
                {
                    var md5cal = MD5.Create();
                    // Hashes the stream with a size argument of 1024 * 1024 * 4 = 4,194,304 bytes
                    // and passes the listener along for progress reports.
                    byte[] md5hash = md5cal.ComputeHash(fs, 1024 * 1024 * 4, progressListener);
                    fs.Close();
                    // BitConverter gives uppercase pairs joined by dashes. For example, bytes 0x0A
                    // 0xFF give "0A-FF", which becomes "0aff" to match the lowercased reference.
                    string md5result = BitConverter.ToString(md5hash).Replace("-", "").ToLower();
                    return md5result == md5.ToLower();
                }
            }
            catch(Exception e) {
                UnityEngine.Debug.LogWarning(e);
                return false;
            }
        }
    }
}
