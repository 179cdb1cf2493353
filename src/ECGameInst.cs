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
    /// GameSession.SendGameData drops game data.
    /// </summary>
    public float AutoConnectTTL;

    public bool Init()
    {
        throw new System.NotImplementedException("pending: [D]");
    }

    /// <summary>
    /// Ticks the C# side of the game. limitedDelta enters as dt and may be lowered; EntryPoint
    /// passes the result on to the Lua TickGame.
    /// </summary>
    public void Tick(float dt, ref float limitedDelta)
    {
        throw new System.NotImplementedException("pending: [D]");
    }

    public void LateTick(float dt)
    {
        throw new System.NotImplementedException("pending: [D]");
    }

    public static void ChangeTimeScale(float timeScale, float second, float third, float fourth)
    {
        throw new System.NotImplementedException("pending: [D]");
    }

    public static string GetOBBDirPath()
    {
        throw new System.NotImplementedException("pending: [D]");
    }

    public static string GetOBBFileName()
    {
        throw new System.NotImplementedException("pending: [D]");
    }
}
