using System;
using LuaInterface;

/// <summary>
/// GameUtil functions that GameLuaInterface.10.cs registers and no file held.
/// </summary>
public partial class GameLuaInterface
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddNGUIDepthRecursively(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int BeginSamp(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CreateDirectoryForFile(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int DestroyGameUpdateBackgroundDialog(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int EndSamp(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GenRandomSeed(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetDiskFreeSpace(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetMaxNGUIDepthRecursively(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetProgramCurrentVersionInfo(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsEvaluation(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsForceGuest(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int IsRunningInEditor(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int LuaCutImage(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int LuaProfilerStart(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int LuaProfilerStop(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int NewGUID(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int OnReplayProtocolStart(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReadProtocol(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RecordProtocol(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RecordProtocolBegin(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RecordProtocolEnd(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RecordProtocolFlush(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReleaseAll(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReplayProtocolBegin(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReplayProtocolEnd(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ReportProtocolRecord(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SaveTex2D(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ScreenShot(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetMaxResCacheCount(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetMaxResCacheTime(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetProgress(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetShakeDetectorParam(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UnloadUnusedAssets(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int YYBCheckNeedUpdate(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int YYBPopup(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [P]");
    }

}
