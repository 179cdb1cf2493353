/*
 * Connects the native runtime to Unity. Init gives the native asset layer Application.dataPath and
 * then registers two static methods that native code calls to write into Unity's log. The
 * MonoPInvokeCallback attribute marks these static methods, along with two text converters, so
 * they can be called from native code in ahead-of-time builds. Each converter works in two steps:
 * first a sizing call, then a copy call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using UnityEngine;
using AOT;

public static class ANativeRuntime
{
    private const string IMPORT_NAME = "AngelicaMobile";


    [DllImport(IMPORT_NAME)]
    public static extern void exp_Angelica_Init();

    [DllImport(IMPORT_NAME)]
    public static extern void exp_Angelica_Release();

    [DllImport(IMPORT_NAME)]
    private static extern void setupAssetFILEWrapper([MarshalAs(UnmanagedType.LPArray)]byte[] szPath);

    [DllImport(IMPORT_NAME)]
    public static extern void exp_init_UnityLog(Delegate_UnityLog func);

    [DllImport(IMPORT_NAME)]
    public static extern void exp_init_UnityException(Delegate_UnityException func);

    [DllImport(IMPORT_NAME)]
    public static extern void exp_set_is_debugbuild(bool isDebugBuild);

    [DllImport(IMPORT_NAME)]
    public static extern void exp_lua_profiler_update(int framecount);

    public delegate void Delegate_UnityException(string log);
    public delegate void Delegate_UnityLog(LogType logType, string log);

    public delegate int Delegate_mbstowcs_converter(int codePage, IntPtr inStr, int inLen, IntPtr outBuffer, int outSize);
    public delegate int Delegate_wcstombs_converter(int codePage, IntPtr inStr, int inLen, IntPtr outBuffer, int outSize);

    /// <summary>
    /// Passes the asset path first and registers the log callbacks second.
    /// </summary>
    public static void Init()
    {
        setupAssetFILEWrapper(Application.dataPath);

        InitEncodingConvertor();
    }

    #region setup Lua
    /// <summary>
    /// Encodes the path the same way AFileWrapper does, with UTF-8 and a trailing zero byte.
    /// </summary>
    private static void setupAssetFILEWrapper(string strPath)
    {
        var pathBytes = AFileWrapper.StringToAnsi(strPath);
        setupAssetFILEWrapper(pathBytes);
    }

    [DllImport(IMPORT_NAME)]
    public static extern void exp_setup_luastate(IntPtr L);

    [DllImport(IMPORT_NAME)]
    public static extern void exp_clear_luastate();
    
    [DllImport(IMPORT_NAME)]
    public static extern bool exp_is_use_luajit();


    #endregion

    /// <summary>
    /// Only the two log callbacks are registered here.
    /// </summary>
    private static void InitEncodingConvertor()
    {
        exp_init_UnityLog(UnityLog);
        exp_init_UnityException(UnityException);
    }

    [MonoPInvokeCallback(typeof(Delegate_wcstombs_converter))]
    private static int WcsToMbsConverter(int codePage, IntPtr inStr, int inLen, IntPtr outBuffer, int outSize)
    {
        var wstrArray = new char[inLen];
        Marshal.Copy(inStr, wstrArray, 0, wstrArray.Length);

        // Encoding.GetEncoding throws when the code page is not available on the platform.
        Encoding encoding = (codePage == 936) ? Encoding.UTF8 : Encoding.GetEncoding(codePage);

        if (outBuffer == IntPtr.Zero)
            return encoding.GetByteCount(wstrArray);

        byte[] exceptedBuffer = encoding.GetBytes(wstrArray);
        if (exceptedBuffer.Length > outSize)
            return -1;

        Marshal.Copy(exceptedBuffer, 0, outBuffer, exceptedBuffer.Length);

        return exceptedBuffer.Length;
    }

    [MonoPInvokeCallback(typeof(Delegate_mbstowcs_converter))]
    private static int MbsToWcsConverter(int codePage, IntPtr inStr, int inLen, IntPtr outBuffer, int outSize)
    {
        var mbArray = new byte[inLen];
        Marshal.Copy(inStr, mbArray, 0, mbArray.Length);

        Encoding encoding = (codePage == 936) ? Encoding.UTF8 : Encoding.GetEncoding(codePage);

        if (outBuffer == IntPtr.Zero)
            return encoding.GetCharCount(mbArray);

        char[] exceptedBuffer = encoding.GetChars(mbArray);
        if (exceptedBuffer.Length > outSize)
            return -1;

        Marshal.Copy(exceptedBuffer, 0, outBuffer, exceptedBuffer.Length);

        return exceptedBuffer.Length;
    }

    [MonoPInvokeCallback(typeof(Delegate_UnityLog))]
    private static void UnityLog(LogType logType, string log)
    {
        if (log == null)
            log = "<log is null>";

        // Assert, Exception and Error all go to Debug.LogError, and Warning goes to
        // Debug.LogWarning.
        switch (logType)
        {
            case LogType.Assert:
                Debug.LogError(log);
                break;
            case LogType.Exception:
                Debug.LogError(log);
                break;
            case LogType.Warning:
                Debug.LogWarning(log);
                break;
            case LogType.Error:
                Debug.LogError(log);
                break;
            case LogType.Log:
                Debug.Log(log);
                break;
        }
    }

    [MonoPInvokeCallback(typeof(Delegate_UnityException))]
    private static void UnityException(string log)
    {
        Debug.LogError(log);
    }
}
