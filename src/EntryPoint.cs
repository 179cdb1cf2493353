/*
 * Unity MonoBehaviour that boots the game and then drives its per-frame loop. Awake creates the
 * Lua state, resolves the asset and Lua paths, and starts InitGameCoroutine. That coroutine waits
 * for storage permission, plays a one-time intro movie and shows the update background. It then
 * runs the update routine and finally InitGame, which preloads Lua frame by frame and calls into
 * Lua to configure and start the game. Only after InitGame sets m_bInited do Update and LateUpdate
 * tick the game instance, the two timer lists and the Lua TickGame and LateTickGame functions.
 * Static fields expose the instance, frame timing and a release flag that tears everything down on
 * the next initialized Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using System.Threading;
using System;
using System.IO;
using System.Diagnostics;
using LuaInterface;
using AssetUtility;

using Debug = UnityEngine.Debug;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;

public class EntryPoint : MonoBehaviour
{
  /// <summary>
  /// Sent to Lua as EntryPointConfig.LuaCheckingLevel by its integer value, 0, 1 or 2; this class
  /// reads it nowhere else.
  /// </summary>
  public enum LuaCheckLevelEnum
  {
    None = 0,
    Limited = 1,
    Strict = 2,
  }

  /// <summary>
  /// Set to true by InitGame once the Lua preload loop reports completion; nothing here sets it
  /// back to false.
  /// </summary>
  public static bool isPreloaded = false;
  /// <summary>
  /// Assigned in Awake, so it is null until an EntryPoint has awoken, and the last one to awake
  /// replaces any earlier one.
  /// </summary>
  public static EntryPoint Instance
  {
    get
    {
      return m_instance;
    }
  }

  public static string GetResBaseRelativePath()
  {
    return "res_base";
  }
  static string GetResBaseFullPath()
  {
    return "assets://" + GetResBaseRelativePath();
  }

  /// <summary>
  /// Copied from Time.time and Time.deltaTime at the start of each initialized Update; LateUpdate
  /// reuses DeltaTime for the late tick.
  /// </summary>
  public static float CurTime = 0.0f;
  public static float DeltaTime = 0.0f;

  [SettingInject]
  public bool NoProgramUpdate = false;
  [SettingInject]
  public bool NoResourceUpdate = false;
  /// <summary>
  /// UserName, Password, ServerIP and ServerPort are passed unchanged to the Lua SetUserName
  /// function after preloading.
  /// </summary>
  public string UserName = null;
  public string Password = null;
  public string ServerIP = null;
  public int ServerPort = 0;
  /// <summary>
  /// Besides going to Lua in EntryPointConfig, a true value also makes IsNoResourceUpdate return
  /// true.
  /// </summary>
  public bool SepFile = false;
  /// <summary>
  /// When empty, SetupPath fills it from persistentDataPath or the Android activity; values
  /// starting with ./ or ../ are joined onto Application.dataPath.
  /// </summary>
  public string AssetsPath = null;
  /// <summary>
  /// When empty, SetupPath sets it to AssetsPath; values starting with ./ or ../ are joined onto
  /// AssetsPath rather than dataPath.
  /// </summary>
  public string LuaPath = null;
  /// <summary>
  /// Any value set here is overwritten by SetupPath with GetResBaseFullPath.
  /// </summary>
  public string BackupAssetsPath = null;
  [SettingInject]
  public bool UseOBB = false;
  public bool ForceGuest = false;
  public bool ForceEvaluation = false;
  public bool isiOSOfficial;
  public bool OfficialEvaluation;
  public bool WriteLogFile = false;
  public ECLogLevel WriteLogLevel = ECLogLevel.Log;
  public LuaCheckLevelEnum LuaCheckingLevel = LuaCheckLevelEnum.Strict;
  [SettingInject]
  public bool CreateConsole = false;
  public bool EnableLuaPrint = false;
  /// <summary>
  /// Read once in Awake to install the keyboard manager; EnableAndroidKeyBoard can install it
  /// later.
  /// </summary>
  public bool isEnabledAndroidKeyboard = false;
  [SettingInject]
  public bool EnableQProfilerModule = false;
  [SettingInject]
  public bool EnableNetworkDebug = false;
  [SettingInject]
  public bool NoUpdate = false;
  [SettingInject]
  public bool IsRobot = false;

  /// <summary>
  /// In Awake it turns on ResourceManager.EnablePauseFlag; in ShowStatGUI it allows DebugString to
  /// be drawn.
  /// </summary>
  public bool DebugFlag = false;
  /// <summary>
  /// Passed as the only argument to the preload function on every poll in InitGame.
  /// </summary>
  public bool TestGlobalVarHit = false;

  public static string DebugString;

  /// <summary>
  /// m_TimerList ticks in Update before the game and Lua tick, while m_LateTimerList ticks in
  /// LateUpdate after them; Start registers both against this GameObject.
  /// </summary>
  private ECTimerList m_TimerList = new ECTimerList();
  private ECTimerList m_LateTimerList = new ECTimerList();
  /// <summary>
  /// Gates Update, LateUpdate and OnApplicationPause; it is set only at the end of InitGame, after
  /// the Lua StartGame has returned.
  /// </summary>
  private bool m_bInited = false;
  /// <summary>
  /// Static, so any caller can request teardown; the next initialized Update destroys this object
  /// and unloads resources.
  /// </summary>
  private static bool m_bReleaseAllFlag = false;
  private static EntryPoint m_instance;

  /// <summary>
  /// When true, Update passes the current frame count to the native Lua profiler every frame.
  /// </summary>
  private bool mLuaProfiler = false;
  public ECTimerList GetTimerList()
  {
    return m_TimerList;
  }
  public ECTimerList GetLateTimerList()
  {
    return m_LateTimerList;
  }
  public int GetGlobalTimerCount()
  {
    return m_TimerList.GetEnableCount();
  }
  public int GetGlobalLateTimerCount()
  {
    return m_LateTimerList.GetEnableCount();
  }
  public static void SetReleaseAllFlag()
  {
    m_bReleaseAllFlag = true;
  }
  public void SetLuaProfilerState(bool start)
  {
    mLuaProfiler = start;
  }

  public void flashScreenLogos()
  {
  }

  // FPS
  private bool IsShowFPS = false;
  /// <summary>
  /// Zero means the measuring window must restart; ShowFPS(true) resets it so the first sample
  /// after showing starts fresh.
  /// </summary>
  private float lastFPSTime = 0.0f;
  private int curFrameCount = 0;
  private float curFPS = 0.0f;

  public float CurFPS
  {
    get { return curFPS; }
  }

  public void ShowFPS(bool bShow)
  {
    if (bShow) {
      IsShowFPS = true;
      lastFPSTime = 0.0f;
    } else {
      IsShowFPS = false;
    }
  }

  /// <summary>
  /// Changes the font size of the shared GUI.skin label style. "{0:.00}" gives two decimals, so
  /// 59.5 prints as "59.50" and 0.5 as ".50".
  /// </summary>
  private void OnShowFPS()
  {
    GUI.skin.label.fontSize = 50;
    GUI.Label(new Rect(480.0f, 10.0f, 150.0f, 100.0f), string.Format("{0:.00}", curFPS));
  }

  public void ToggleUIDebug()
  {
    IsShowUIDebug = !IsShowUIDebug;
  }
  public bool IsUIDebugToggle()
  {
    return IsShowUIDebug;
  }
  /// <summary>
  /// Static, so the toggle is shared by every EntryPoint.
  /// </summary>
  private static bool IsShowUIDebug = false;

  // mem alloc
  private bool IsShowStat = false;
  private bool IsShowMemAlloc = false;
  private GameStatGUI mStatUI;

  /// <summary>
  /// ShowMemAlloc and ShowStat share one GameStatGUI component, so whichever is called last decides
  /// whether it is enabled.
  /// </summary>
  public void ShowMemAlloc(bool bShow)
  {
    IsShowMemAlloc = bShow;
    mStatUI.enabled = bShow;
  }

  // stat
  public void ShowStat(bool bShow)
  {
    // The labels are cleared on both show and hide, so callers must add their stat info again
    // after toggling.
    IsShowStat = bShow;
    mStatUI.enabled = bShow;
    m_StatInfoList.Clear();
  }

  private struct Stat_Info
  {
    public Rect rc;
    public string info;
  }
  System.Collections.Generic.List<Stat_Info> m_StatInfoList = new System.Collections.Generic.List<Stat_Info>();

  /// <summary>
  /// Entries are appended with no duplicate check, so the list grows until ShowStat or
  /// RemoveAllStatInfo clears it.
  /// </summary>
  public void AddStatInfo(Rect rc, string info)
  {
    Stat_Info si;
    si.rc = rc;
    si.info = info;
    m_StatInfoList.Add(si);
  }

  public void RemoveAllStatInfo()
  {
    m_StatInfoList.Clear();
  }

  /// <summary>
  /// Passing false only clears the flag; this method removes nothing that is already installed.
  /// </summary>
  public void EnableAndroidKeyBoard(bool enable)
  {
    isEnabledAndroidKeyboard = enable;
    if (isEnabledAndroidKeyboard)
    {
      AndroidKeyboardManager.Install();
    }
  }

  /// <summary>
  /// Builds a new white 40-pixel style on each call and draws every collected label in insertion
  /// order.
  /// </summary>
  private void OnShowStat()
  {
    GUIStyle s = new GUIStyle();
    s.fontSize = 40;
    s.normal.textColor = Color.white;

    for (int i = 0; i < m_StatInfoList.Count; i++) {
      Stat_Info info = m_StatInfoList[i];
      GUI.Label(info.rc, m_StatInfoList[i].info, s);
    }
  }

  /// <summary>
  /// bLateUpdate picks which list owns the timer, and the id returned comes from that list. The
  /// final argument is always false here.
  /// </summary>
  public int AddTimer(float ttl, bool bOnce, int cb, int cbparam, bool bLateUpdate)
  {
    if (bLateUpdate) {
      return m_LateTimerList.AddTimer(ttl, bOnce, cb, cbparam, false);
    }
    return m_TimerList.AddTimer(ttl, bOnce, cb, cbparam, false);
  }

  /// <summary>
  /// The caller does not say which list owns the id, so the removal is applied to both; ResetTimer
  /// and SetTimer do the same.
  /// </summary>
  public void RemoveTimer(int id)
  {
    m_TimerList.RemoveTimer(id);
    m_LateTimerList.RemoveTimer(id);
  }

  public void ResetTimer(int id)
  {
    m_TimerList.ResetTimer(id, -1.0f);
    m_LateTimerList.ResetTimer(id, -1.0f);
  }

  public void SetTimer(int id, float fNextPlayTime)
  {
    m_TimerList.SetTimer(id, fNextPlayTime);
    m_LateTimerList.SetTimer(id, fNextPlayTime);
  }


	/// <summary>
	/// Runs inside InitGameCoroutine, with each yield return null moving the remaining work to a
	/// later frame. A failure before StartGame stops the sequence while m_bInited is still false,
	/// so Update keeps returning early. Only a failed ECGameInst.Init exits the process.
	/// </summary>
	IEnumerable InitGame()
	{
		AssetUtility.ResourceLoader.CreateImmidiateThreshold = 102400;
		Debug.Log("After Update: " + UnityEngine.Time.realtimeSinceStartup);
		if (!ECGameInst.Instance.Init()) {
			Debug.LogError("Failed to initialize game");
			ExitGame();
			yield break;
		}
		yield return null;

		ECChatEntry.Init();
		ShakeDetector.Init();

		LuaInterface.LuaStatic.BaseDir = LuaPath;
		if (!wLua.L.Preload()) {
			yield break;
		}
		yield return null;

	  // Registered before preload runs, so a Lua require of EntryPointConfig returns this table
	  // from package.loaded.
	  SetupEntryPointConfig();
    GameLuaInterface.Register(wLua.L.L);
	  LuaChatItemUtility.Register(wLua.L.L);

	  // Stack height before the chunk runs; the value returned by require lands at top + 1 and
	  // stays there while polling.
	  int top = LuaInterface.LuaDLL.lua_gettop(wLua.L.L);
	  // Robots load a different preload module; the double square brackets form a Lua long string
	  // literal.
	  string preload =
					string.Format("return require [[{0}]]",
								  (!IsRobot ? "preload" : "Robot.r_preload"));
	  // On failure luaL_dostring leaves the error message on the stack, so it is logged and then
	  // popped.
	  if (LuaInterface.LuaDLL.luaL_dostring(wLua.L.L, preload) != 0) {
		  Debug.LogError(LuaInterface.LuaDLL.lua_tostring(wLua.L.L, -1));
		  LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);
		  yield break;
	  }

	  // yield every frame until preloading is finished
	  while (true) {
		  // dup the function reference of preload since we will pop the result
		  LuaInterface.LuaDLL.lua_pushvalue(wLua.L.L, top + 1);
		  LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, TestGlobalVarHit);
		  // One argument and one result: the copied function and the flag are consumed, leaving
		  // only the returned value.
		  if (!wLua.L.PCall(1, 1)) {
			  Debug.LogError(LuaInterface.LuaDLL.lua_tostring(wLua.L.L, -1));
			  LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);
			  yield break;
		  }

		  // A true result ends the loop; false or nil means the function is called again on the
		  // next frame.
		  bool ret = LuaInterface.LuaDLL.lua_toboolean(wLua.L.L, -1);
		  LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);
		  if (ret)
			  break; // finished preloading

		  yield return null;
	  }

	  // remove the preload function
	  LuaInterface.LuaDLL.lua_settop(wLua.L.L, top);

	  yield return null;

	  Debug.Log("After preload: " + UnityEngine.Time.realtimeSinceStartup);
	  isPreloaded = true;

	  // Arguments are pushed in the order SetUserName receives them: user name, password, server
	  // IP, then port.
	  LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "SetUserName");
	  LuaInterface.LuaDLL.lua_pushstring(wLua.L.L, UserName);
	  LuaInterface.LuaDLL.lua_pushstring(wLua.L.L, Password);
	  LuaInterface.LuaDLL.lua_pushstring(wLua.L.L, ServerIP);
	  LuaInterface.LuaDLL.lua_pushinteger(wLua.L.L, ServerPort);
	  wLua.L.Call(4);

	  LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "SetCreateConsole");
	  LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, CreateConsole);
	  wLua.L.Call(1);

	  // Each integer in the returned array becomes both key and value in GameDataSendFilterList,
	  // so a duplicate just writes the same slot again. For example, {5, 9, 5} leaves entries 5
	  // and 9.
	  LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "GetGameDataSendFilter");
	  if (!wLua.L.PCall(0, 1)) {
		  LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);
		  yield break;
	  }

	  int len = LuaInterface.LuaDLL.lua_objlen(wLua.L.L, -1);
	  for (int i = 1; i <= len; ++i) {
		  // rawgeti reads indices 1 to len without invoking metamethods.
		  LuaInterface.LuaDLL.lua_rawgeti(wLua.L.L, -1, i);
		  int id = LuaInterface.LuaDLL.lua_tointeger(wLua.L.L, -1);
		  ECGameSession.GameDataSendFilterList[id] = id;
		  LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);
	  }
	  // Pops the table itself, returning the stack to the height it had before the call.
	  LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);

	  // Each string in the returned array is registered with ResourceManager as a path it should
	  // keep or not resolve dependencies for.
	  LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "GetDontReleaseResPath");
	  if (!wLua.L.PCall(0, 1)) {
		  LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);
		  yield break;
	  }

	  len = LuaInterface.LuaDLL.lua_objlen(wLua.L.L, -1);
	  for (int i = 1; i <= len; ++i) {
		  LuaInterface.LuaDLL.lua_rawgeti(wLua.L.L, -1, i);
		  string path = LuaInterface.LuaDLL.lua_tostring(wLua.L.L, -1);
		  AssetUtility.ResourceManager.AddDonotReleaseOrResolveDepResPath(path);
		  LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);
	  }
	  LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);

	  yield return null;

	  // StartGame runs before m_bInited is set, so the tick functions are not called until it
	  // returns.
	  LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "StartGame");
	  wLua.L.Call(0);

	  m_bInited = true;

	  MemInfoCheckHelper.CheckMemInfo("initGameCoroutine");
  }

  /// <summary>
  /// Created in InitGameCoroutine and destroyed only through DestroyGameUpdateBackgroundDialog.
  /// </summary>
  GameObject m_gameUpdatebackgroundDialog;

  // 销毁更新的背景界面，可以从外部调用。
  public void DestroyGameUpdateBackgroundDialog()
  {
    // The panel is asked to finish its progress first. The destroy is deferred 0.4 s and re-checks
    // for null, so a second call within that window finds the field already cleared and does
    // nothing.
    if (m_gameUpdatebackgroundDialog != null)
    {
      UIPanelUpdateBackground updatebackground = m_gameUpdatebackgroundDialog.GetComponent<UIPanelUpdateBackground>();
      if (updatebackground != null)
      {
        updatebackground.FinishAutoProgress(0.2f);
      }
    }
    StartCoroutine(DelayCall(0.4f, () =>
      {
        if (m_gameUpdatebackgroundDialog != null)
        {
          m_gameUpdatebackgroundDialog.SetActive(false);
          GameObject.Destroy(m_gameUpdatebackgroundDialog);
          m_gameUpdatebackgroundDialog = null;
        }
      }));
  }

  // 延迟调用
  private IEnumerator DelayCall(float waitTime, System.Action action)
  {
    // WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the action back.
    yield return new WaitForSeconds(waitTime);
    action();
  }

  private void DelayRemoveSleepTimeoutController(float waitTime, int updateSleepId)
  {
    // 等待更新和开启资源缓存线程稳定运行后关闭强制息屏模式
    StartCoroutine(DelayCall(30.0f, ()=>{
      SleepTimeoutManager.Instance.removeController(updateSleepId);
    }));
  }


  /// <summary>
  /// Boot sequence started by Awake. Each inner routine is flattened with foreach so that its
  /// yields pass straight through to the single Unity coroutine.
  /// </summary>
  IEnumerable InitGameCoroutine()
  {
    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
      using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
        bool bGranted = false;
        // Polls the activity once a second until storage permission is granted, with no timeout.
        while (!bGranted) {
          bGranted = jo.Call<bool>("isExternalStoragePermissionGranted");
          if (bGranted) {
            break;
          }
          yield return new WaitForSeconds(1.0f);
        }
      }
    }

    // Waits a frame at a time until ZENROVAN.Instance is non-null, because it is used for event
    // logging below.
    while (ZENROVAN.Instance == null) {
      yield return null;
    }

    SplashScreen splashScreen = GetComponent<SplashScreen>();
    if (splashScreen != null) {
      foreach (var e in splashScreen.InitSplashCoroutine()) {
        yield return e;
      }
    }

    ZENROVAN.Instance.printGameEventLog(ZENROVAN.EventID.StartCG.ToString("d"), string.Empty, true);

    bool bCanSkip = true;
    bool bPlayed = true;
    // The flag file is written before playback, so the movie plays at most once per AssetsPath,
    // even if playback is cut short.
    string moviePlayed = AssetsPath + "/movie_played.flag";
    if (!File.Exists(moviePlayed)) {
      File.WriteAllBytes(moviePlayed, new byte[] { 1 });
      bPlayed = false;
    }

    FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit;
    if (!bPlayed) {
      // bCanSkip is fixed to true, so input can cancel the movie; a false return is only logged.
      if (!Handheld.PlayFullScreenMovie("fantasy_movie.mp4",
                                       Color.black,
                                       !bCanSkip ? FullScreenMovieControlMode.Hidden : FullScreenMovieControlMode.CancelOnInput,
                                       scalingMode))
      {
        Debug.LogError("fantasy_movie.mp4");
      }
    }

    ZENROVAN.Instance.printGameEventLog(ZENROVAN.EventID.CGFinish.ToString("d"), string.Empty, true);

    GameObject background = Resources.Load("ui/prefab/panel_updatebackground") as GameObject;

    m_gameUpdatebackgroundDialog = NGUITools.AddChild(GUIRoot.GetUIRootObj(), background);
    // Screens narrower than 16:9 get a larger background mesh and a taller UI reference height,
    // since 1132.8 is 640 × 1.77. For example, at 1440x1080 the ratio is 1080 × 1.77 / 1440 =
    // 1.3275 and manualHeight is (int)849.6 = 849. Wider screens use a fixed 640.
    if (((float)UnityEngine.Screen.width) / ((float)UnityEngine.Screen.height) < 1.77f) // 16:9素材上下有space的情况
    {
      GameObject bg_mesh = LuaStatic.FindChild(m_gameUpdatebackgroundDialog, "Bg_Mesh");
      if (bg_mesh)
      {
        Vector3 originScale = bg_mesh.transform.localScale;
        float ratio = UnityEngine.Screen.height * 1.77f / UnityEngine.Screen.width;
        bg_mesh.transform.localScale = originScale * ratio;
      }

      GUIRoot.GetUIRoot().manualHeight = (int)(1132.8f * UnityEngine.Screen.height / UnityEngine.Screen.width);
    }
    else {
      GUIRoot.GetUIRoot().manualHeight = 640;
    }
    UIPanelUpdateBackground updateBackground = m_gameUpdatebackgroundDialog.AddComponent<UIPanelUpdateBackground>();

    // InitTip and LoadingWait are hidden during the update and shown again afterwards; either may
    // be missing from the prefab.
    GameObject InitTip = ECUnityHelper.FindChild(m_gameUpdatebackgroundDialog, "InitTip");
    if (InitTip != null)
    {
      InitTip.SetActive(false);
    }

    GameObject LoadingWait = ECUnityHelper.FindChild(m_gameUpdatebackgroundDialog, "LoadingWait");
    if (LoadingWait != null)
    {
      LoadingWait.SetActive(false);
    }

    // A controller is added and configured before the update starts and removed by
    // DelayRemoveSleepTimeoutController once the update is done.
    int updateSleepId = SleepTimeoutManager.Instance.addController();
    SleepTimeoutManager.Instance.setController(updateSleepId, 20 * 1000, -1);

    yield return null;

    if (!NoUpdate)
    {
      foreach (var e in GameUpdateManager.Instance.UpdateRoutine(updateBackground))
      {
        yield return e;
      }
    }
    else
    {
      Debug.Log("EntryPoint: InitGameCoroutine: NoUpdate!!!");
    }


    UIEvaluation.EvaluationMode = IsEvaluation();

    if (InitTip != null)
    {
      InitTip.SetActive(true);
    }

    if (LoadingWait != null)
    {
      LoadingWait.SetActive(true);
    }

    // Stops the update animation and switches the panel to automatic progress, which
    // DestroyGameUpdateBackgroundDialog later finishes.
    updateBackground.CancelAnimation();
    updateBackground.StartAutoProgress();

    yield return null;
    yield return null;

    DelayRemoveSleepTimeoutController(30.0f, updateSleepId);

    foreach (var e in InitGame())
    {
      yield return e;
    }
  }

  public static void ExitGame()
  {
    // On the Windows player and Android the process is killed outright; other platforms go through
    // Application.Quit.
    if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.Android) {
      KillMe();
    } else {
      Application.Quit();
    }
  }

	void ParseCommandLine()
	{
  }

  void InitUtilities() {
    ANativeRuntime.Init();
    MainThreadTask.Init();
  }

  /// <summary>
  /// Builds a table with the check level as an integer plus the path and flag fields. Each setfield
  /// at -2 writes into the new table, and the last setfield stores that table into package.loaded
  /// under EntryPointConfig. It needs wLua.L to exist already.
  /// </summary>
  void SetupEntryPointConfig() {
    LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "package");
    LuaInterface.LuaDLL.lua_getfield(wLua.L.L, -1, "loaded");
    LuaInterface.LuaDLL.lua_newtable(wLua.L.L);
    LuaInterface.LuaDLL.lua_pushinteger(wLua.L.L, (int)LuaCheckingLevel);
    LuaInterface.LuaDLL.lua_setfield(wLua.L.L, -2, "LuaCheckingLevel");
    LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, SepFile);
    LuaInterface.LuaDLL.lua_setfield(wLua.L.L, -2, "SepFile");
    LuaInterface.LuaDLL.lua_pushstring(wLua.L.L, AssetsPath);
    LuaInterface.LuaDLL.lua_setfield(wLua.L.L, -2, "AssetsPath");
    LuaInterface.LuaDLL.lua_pushstring(wLua.L.L, BackupAssetsPath);
    LuaInterface.LuaDLL.lua_setfield(wLua.L.L, -2, "BackupAssetsPath");
    LuaInterface.LuaDLL.lua_pushstring(wLua.L.L, LuaPath);
    LuaInterface.LuaDLL.lua_setfield(wLua.L.L, -2, "LuaPath");
    LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, EnableNetworkDebug);
    LuaInterface.LuaDLL.lua_setfield(wLua.L.L, -2, "EnableNetworkDebug");
    LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, EnableQProfilerModule);
    LuaInterface.LuaDLL.lua_setfield(wLua.L.L, -2, "EnableQProfilerModule");
    LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, IsRobot);
    LuaInterface.LuaDLL.lua_setfield(wLua.L.L, -2, "IsRobot");
    LuaInterface.LuaDLL.lua_setfield(wLua.L.L, -2, "EntryPointConfig");
    LuaInterface.LuaDLL.lua_pop(wLua.L.L, 1);
  }
  /// <summary>
  /// Resolves AssetsPath, BackupAssetsPath and LuaPath in that order; LuaPath depends on the
  /// resolved AssetsPath.
  /// </summary>
  void SetupPath()
  {
	if (string.IsNullOrEmpty(AssetsPath))
	{
		int cnt = 0;
		AssetsPath = Application.persistentDataPath;
		// Re-reads persistentDataPath, sleeping a second between attempts and blocking the calling
		// thread, for up to 11 retries before trying getExternalFilesDir.
		while (String.IsNullOrEmpty(AssetsPath))
		{
			AssetsPath = Application.persistentDataPath;
			Thread.Sleep(1000);
			cnt++;
			if (cnt > 10)
				break;
		}

		if (String.IsNullOrEmpty(AssetsPath))
		{
			using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity")) {
					AssetsPath = unityActivity.Call<string>("getExternalFilesDir");
					Debug.Log ("AssetsPath = " + AssetsPath);
				}
			}
		}

		if (String.IsNullOrEmpty(AssetsPath))
		{
			Debug.LogError ("Failed to get the AssetsPath!!!");
		}
	}
	else if (AssetsPath.StartsWith("./") || AssetsPath.StartsWith("../"))
    {
      AssetsPath = Application.dataPath + "/" + AssetsPath;
    }

    Debug.Log(string.Format("AssetsPath: {0}", AssetsPath));

    StreamingAssetHelper.SetDebugBaseDir(AssetsPath);
    AFileWrapper.PckDebugDir = Path.Combine(AssetsPath, "pck");

    BackupAssetsPath = GetResBaseFullPath();
    Debug.Log(string.Format("BackupAssetsPath: {0}", BackupAssetsPath));

    if (LuaPath == null || LuaPath.Length == 0)
    {
      LuaPath = AssetsPath;
    }
    else if(LuaPath.StartsWith("./") || LuaPath.StartsWith("../"))
    {
      LuaPath = AssetsPath + "/" + LuaPath;
    }
    Debug.Log("LuaPath:" + LuaPath);
  }

  /// <summary>
  /// A gap of more than 4 s between updates counts as a resume. For example, a last update at 100.0
  /// and now 106.5 gives a delta of 6.5, which logs "6 s" and sets LastResumeTime to 106.5.
  /// </summary>
  void UpdateEntryPointCache()
  {
    double curTime = ECUtility.GetTime();
    double deltaTime = curTime - EntryPointCache.LastUpdateTime;
    bool bResume = deltaTime > 4.0;
    if (bResume)
    {
      Debug.Log("EntryPoint just resumed after " + (int)deltaTime + " s");
      EntryPointCache.LastResumeTime = curTime;
    }
    EntryPointCache.LastUpdateTime = curTime;
  } 

  /// <summary>
  /// Order matters: the Lua state exists and the C# functions are registered before anything uses
  /// wLua, and the paths are set before logging starts and before InitGameCoroutine.
  /// </summary>
  void Awake()
  {
    ANativeRuntime.exp_Angelica_Init();
    mStatUI = gameObject.AddComponent<GameStatGUI>();
    mStatUI.enabled = false;
    UnityDebugHelper.DebugBuildFlag = Debug.isDebugBuild;

    MemInfoCheckHelper.InitChecker();
    MemInfoCheckHelper.CheckMemInfo("start");
    m_instance = this;

    if (DebugFlag) {
      ResourceManager.EnablePauseFlag = true;
    }

    // The native side is cleared and bound to the new LuaState before the C# functions are
    // registered.
    ANativeRuntime.exp_clear_luastate();
    wLua.L = new LuaState();
    ANativeRuntime.exp_setup_luastate(wLua.L.L);
    wLua.L.RegisterCSFuncs();

    MemInfoCheckHelper.CheckMemInfo("lua_func");

    Debug.Log("before kr logo");
    string appPackageName = string.Empty;
    using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
		using (AndroidJavaObject unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity")) {
			using (AndroidJavaObject applicationContext = unityActivity.Call<AndroidJavaObject>("getApplicationContext")) {
				appPackageName = applicationContext.Call<string>("getPackageName");
			}
		}
	}

    // An extra intro movie with no controls plays only when the package name matches this one
    // value.
    if (appPackageName == "com.coc.kr.cochs.onestore")
    {
      if (!Handheld.PlayFullScreenMovie("onestore_intro.mp4",
                                       Color.black,
                                       FullScreenMovieControlMode.Hidden,
                                       FullScreenMovieScalingMode.AspectFill))
      {
        Debug.LogError("onestore_intro.mp4");
      }
    }
    Debug.Log("after kr logo " + appPackageName);

    AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    currentActivity.Call("InitFinish");
    Debug.LogWarning("JavaInitFinish");

    DontDestroyOnLoad(gameObject);

    ParseCommandLine();

    Screen.SetResolution(Screen.width, Screen.height, true);
    SetupPath();

    ECLogFile.Touch();
    ECDebug.init();
    InitUtilities();

    {
      // Seeds the cache so that the first UpdateEntryPointCache sees a tiny gap and logs no
      // resume, and LastResumeTime starts 10 s earlier.
      double curTime = ECUtility.GetTime();
      EntryPointCache.LastUpdateTime = curTime;
      EntryPointCache.LastResumeTime = curTime - 10.0;

      if(isEnabledAndroidKeyboard)
      {
        AndroidKeyboardManager.Install();
      }

      // StartCoroutine needs an IEnumerator, so the IEnumerable is turned into one here.
      StartCoroutine(InitGameCoroutine().GetEnumerator());
    }
  }

  /// <summary>
  /// Zero refs mean TickGame and LateTickGame are looked up lazily on the first initialized frame.
  /// </summary>
  void Start() {
    ECTimerList.RegisterTimerList(m_TimerList, gameObject);
    ECTimerList.RegisterTimerList(m_LateTimerList, gameObject);
    LuaTickFuncRef = 0;
    LuaLateTickFuncRef = 0;
  }

  void updateBtnCallBack()
  {
    //home&返回键被点击
    if (Application.platform == RuntimePlatform.Android && Input2.GetKeyDown(KeyCode.Escape))
    {
      OnReturnBtnDown();
    }
    if (Application.platform == RuntimePlatform.Android && Input2.GetKeyDown(KeyCode.Home))
    {
      OnHomeBtnDown();
    }
  }

  private int LuaTickFuncRef;
  private int LuaLateTickFuncRef;
  /// <summary>
  /// Profiler work and the resume check run every frame, even before initialization; game ticking
  /// waits for m_bInited.
  /// </summary>
  void Update()
  {
    if (mLuaProfiler) {
      ANativeRuntime.exp_lua_profiler_update(UnityEngine.Time.frameCount);
    }

    if (EnableQProfilerModule) {
      QProfilerUtil.Instance().UpdateQProfiler();
    }

    UpdateEntryPointCache();     

    if (!m_bInited)
      return;

    // Teardown runs OnApplicationQuit, destroys this object, unloads all resources and collects
    // garbage on each side of UnloadUnusedAssets.
    if (m_bReleaseAllFlag) {
      OnApplicationQuit();
      Destroy(gameObject);
      AssetUtility.ResourceManager.UnloadAllResources();
      GC.Collect();
      Resources.UnloadUnusedAssets();
      GC.Collect();
      return;
    }
    try {
      CurTime = Time.time;
      DeltaTime = Time.deltaTime;

      // TickGame is fetched once and kept as a registry reference, so later frames read it with
      // rawgeti instead of a global lookup.
      if (LuaTickFuncRef == 0) {
	LuaDLL.lua_getglobal(wLua.L.L, "TickGame");
	LuaTickFuncRef = LuaStatic.lua_ref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, 3);
      }

	  if (UnityDebugHelper.DebugBuildFlag)
	  {
			m_TimerList.Tick();
			// ECGameInst.Tick may change the delta passed by ref, and Lua TickGame receives that
			// value rather than the raw frame delta.
			float limitedDelta = DeltaTime;
			ECGameInst.Instance.Tick(DeltaTime, ref limitedDelta);
			LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, LuaTickFuncRef);
			LuaDLL.lua_pushnumber(wLua.L.L, limitedDelta);
			wLua.L.Call(1);
		} else
		{
			m_TimerList.Tick();
			float delta = DeltaTime;
			ECGameInst.Instance.Tick(DeltaTime, ref delta);
			LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, LuaTickFuncRef);
			LuaDLL.lua_pushnumber(wLua.L.L, delta);
			wLua.L.Call(1);
		}
    } catch (Exception e) {
      // The exception and the Lua traceback are logged, and ticking is tried again on the next
      // frame.
      UnityEngine.Debug.LogException(e);
      UnityEngine.Debug.LogError(LuaInterface.LuaStatic.GetTraceBack(wLua.L.L, "Lua traceback:"));
    }
  }

  /// <summary>
  /// Before init only the profiler late update runs. Afterwards the order is game LateTick, Lua
  /// LateTickGame, late timers, profiler, then FPS, so FPS is measured only after initialization.
  /// </summary>
  void LateUpdate()
  {
    if (!m_bInited) {
      if (EnableQProfilerModule) {
        QProfilerUtil.Instance().LateUpdateQProfiler();
      }
      return;
    }
    else if (LuaLateTickFuncRef == 0) {
      LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "LateTickGame");
      LuaLateTickFuncRef = LuaInterface.LuaStatic.lua_ref(wLua.L.L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, 3);
    }
    try
    {
      ECGameInst.Instance.LateTick(DeltaTime);
      LuaInterface.LuaDLL.lua_rawgeti(wLua.L.L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, LuaLateTickFuncRef);
      LuaInterface.LuaDLL.lua_pushnumber(wLua.L.L, DeltaTime);
      wLua.L.Call(1);

      m_LateTimerList.Tick();
    }
    catch (System.Exception e)
    {
      UnityEngine.Debug.LogException(e);
    }

    if (EnableQProfilerModule) {
      QProfilerUtil.Instance().LateUpdateQProfiler();
    }

    // FPS 帧记录
    UpdateFPS();
  }

  /// <summary>
  /// Measures frames over windows of at least one second. For example, 63 frames over 1.05 s gives
  /// 60.0; curFPS stays 0 until the first window closes.
  /// </summary>
  void UpdateFPS()
  {
    if (lastFPSTime == 0.0f)
    {
      lastFPSTime = Time.time;
      curFrameCount = Time.frameCount;
      curFPS = 0.0f;
    }
    else
    {
      float curTime = Time.time;
      if (curTime >= lastFPSTime + 1.0f)
      {
        int curFrame = Time.frameCount - curFrameCount;
        float deltaTime = curTime - lastFPSTime;
        curFPS = (float)curFrame / deltaTime;
        lastFPSTime = curTime;
        curFrameCount = Time.frameCount;
      }
    }
  }

  /// <summary>
  /// Each enabled overlay is drawn with GUI calls, so this must run during an OnGUI pass.
  /// </summary>
  public void ShowStatGUI()
  {   
    if (IsShowFPS)
    {
      OnShowFPS();
    }

    if (IsShowStat)
    {
      OnShowStat();
    }

    if(IsShowMemAlloc)
    {
      MemInfoCheckHelper.OutputMemInfo();
    }

    // The size of 100 is set on the shared skin label style, so it stays in effect for later
    // labels that use that style.
    if (DebugFlag && DebugString != null) {
	  GUI.skin.label.fontSize = 100;
      GUI.Label(new Rect(100.0f, 200.0f, 1080.0f, 600.0f), DebugString);
    }
  }

  void OnApplicationPause(bool pauseStatus)
  {
    try
    {
      if (m_bInited)
      {
        // Forwarded to Lua only after initialization; any exception from the call is logged.
        LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "OnApplicationPause");
        LuaInterface.LuaDLL.lua_pushboolean(wLua.L.L, pauseStatus);
        wLua.L.Call(1);
      }
    }
    catch (Exception e)
    {
      UnityEngine.Debug.LogException(e);
    }
  }

  public static void KillMe()
  {
    //强制杀死进程方法
    try
    {
      // A failed kill is only logged as a warning, after which the caller returns normally.
      Process p = Process.GetCurrentProcess();
      p.Kill();
    }
    catch (Exception exp)
    {
      Debug.LogWarning(exp.ToString());
    }
  }

  void OnApplicationQuit()
  {
  }

  public void OnReturnBtnDown()
  {
  }

  public void OnHomeBtnDown()
  {
  }

  private bool lastDebugTouch = false;
  /// <summary>
  /// Clears ResourceManager.PauseFlag when a touch or mouse press seen on one call is gone on a
  /// later call.
  /// </summary>
  public void OnDebugTouch()
  {
    bool bTouching = Input2.GetMouseButton(0) || Input2.touchCount > 0;
    if (bTouching)
    {
      lastDebugTouch = true;
    }
    else {
      if (lastDebugTouch) {
        ResourceManager.PauseFlag = false;
      }
      lastDebugTouch = false;
    }
  }


  /// <summary>
  /// True when either resource updates are turned off or SepFile is set.
  /// </summary>
  public bool IsNoResourceUpdate() { return NoResourceUpdate || SepFile; }
  /// <summary>
  /// True when ForceEvaluation is set or ProgramUpdate reports evaluation.
  /// </summary>
  public bool IsEvaluation() { return ForceEvaluation || ProgramUpdate.IsEvaluation(); }
  public bool IsForceGuest() { return ForceGuest; }
}
