using System;
using UnityEngine;

/// <summary>
/// The game instance: the C# side's managers (time, input, main camera) and the per-frame C# tick
/// that EntryPoint runs before the Lua TickGame. Lua reaches its static settings through the global
/// ECGameInst (LuaECGameInst).
/// </summary>
public class ECGameInst
{
    private static ECGameInst s_instance;

    public static ECGameInst Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new ECGameInst();
            return s_instance;
        }
    }

    /// <summary>
    /// Highest height a flying object may reach; set from Lua.
    /// </summary>
    public static float MaxFlyHei { get; set; }

    /// <summary>
    /// The shadow type the game runs with; set from Lua.
    /// </summary>
    public static LightShadows CurShadowType { get; set; }

    public ECTimeManager TimeMgr = new ECTimeManager();

    public ECInputCtrl InputCtrl;

    public MainCamera MainCamera;

    /// <summary>
    /// Seconds left before the client reconnects by itself; while it is above 0,
    /// GameSession.SendGameData drops game data. Tick counts it down to 0.
    /// </summary>
    public float AutoConnectTTL;

    // The time-scale change that ChangeTimeScale started: the scale moves from s_scaleFrom to
    // s_scaleTo over s_scaleIn seconds, stays there s_scaleHold seconds, then moves back to 1 over
    // s_scaleOut seconds. Times are unscaled seconds; s_scaleStart is negative when none runs.
    private static float s_scaleStart = -1.0f;
    private static float s_scaleFrom = 1.0f;
    private static float s_scaleTo = 1.0f;
    private static float s_scaleIn;
    private static float s_scaleHold;
    private static float s_scaleOut;

    /// <summary>
    /// Builds the managers for a new game: the time manager, the input controller with the host
    /// player's input filter (the one filter type there is, which GameUtil.RegisterKeyboardCheck
    /// expects), the main camera and the hidden root of the scene-object pool (ResCacheMan).
    /// EntryPoint quits the game when this returns false.
    /// </summary>
    public bool Init()
    {
        TimeMgr = new ECTimeManager();
        InputCtrl = new ECInputCtrl();
        InputCtrl.CurFilter = new ECHPInputFilter(InputCtrl);
        MainCamera = new MainCamera();
        ResCacheMan.Instance.Init();
        AutoConnectTTL = 0.0f;
        s_scaleStart = -1.0f;
        return true;
    }

    /// <summary>
    /// Ticks the C# side of the game: cooldowns, the reconnect countdown, a running time-scale
    /// change and the input (the touches, then the current filter unless DisableCurFilter).
    /// limitedDelta enters as dt and is passed on unchanged to the Lua TickGame: Time.deltaTime is
    /// already limited by Time.maximumDeltaTime.
    /// </summary>
    public void Tick(float dt, ref float limitedDelta)
    {
        TimeMgr.Tick(dt);

        if (AutoConnectTTL > 0.0f)
            AutoConnectTTL = Math.Max(0.0f, AutoConnectTTL - dt);

        UpdateTimeScale();

        if (InputCtrl != null)
            InputCtrl.Tick(dt);
    }

    /// <summary>
    /// Moves the main camera once the objects have moved this frame.
    /// </summary>
    public void LateTick(float dt)
    {
        if (MainCamera != null)
            MainCamera.Tick(dt);
    }

    /// <summary>
    /// Changes Time.timeScale for a while (a slow or fast motion moment): to timeScale over
    /// second seconds, held for third seconds, then back to 1 over fourth seconds; durations in
    /// real seconds, a duration of 0 or less is a jump. A new call replaces a running change.
    /// </summary>
    public static void ChangeTimeScale(float timeScale, float second, float third, float fourth)
    {
        s_scaleFrom = Time.timeScale;
        s_scaleTo = Math.Max(0.0f, timeScale);
        s_scaleIn = Math.Max(0.0f, second);
        s_scaleHold = Math.Max(0.0f, third);
        s_scaleOut = Math.Max(0.0f, fourth);
        s_scaleStart = Time.unscaledTime;
        UpdateTimeScale();
    }

    private static void UpdateTimeScale()
    {
        if (s_scaleStart < 0.0f)
            return;

        float t = Time.unscaledTime - s_scaleStart;
        float scale;
        if (t < s_scaleIn)
        {
            scale = Mathf.Lerp(s_scaleFrom, s_scaleTo, t / s_scaleIn);
        }
        else if (t < s_scaleIn + s_scaleHold)
        {
            scale = s_scaleTo;
        }
        else if (t < s_scaleIn + s_scaleHold + s_scaleOut)
        {
            scale = Mathf.Lerp(s_scaleTo, 1.0f, (t - s_scaleIn - s_scaleHold) / s_scaleOut);
        }
        else
        {
            scale = 1.0f;
            s_scaleStart = -1.0f;
        }
        Time.timeScale = scale;
    }

    /// <summary>
    /// The folder Android keeps the package's expansion (OBB) files in, as the activity gives it.
    /// </summary>
    public static string GetOBBDirPath()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return activity.Call<string>("getObbDir");
            }
        }
    }

    /// <summary>
    /// The name Android gives the package's main expansion file:
    /// main.&lt;versionCode&gt;.&lt;packageName&gt;.obb.
    /// </summary>
    public static string GetOBBFileName()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                int versionCode = activity.Call<int>("getVersionCode");
                string packageName = activity.Call<string>("getPackageName");
                return string.Format("main.{0}.{1}.obb", versionCode, packageName);
            }
        }
    }
}
