// Stand-in for BuglyAgent (Tencent Bugly crash-report plugin for Unity): keeps the settings it is
// given and reports nothing.
using UnityEngine;

public static class BuglyAgent
{
    public delegate void LogCallbackDelegate(string condition, string stackTrace, LogType type);

    private static bool s_exceptionHandlerEnabled;
    private static LogCallbackDelegate s_logCallback;

    public static void EnableExceptionHandler()
    {
        s_exceptionHandlerEnabled = true;
        Debug.Log("BuglyAgent: exception handler enabled (stand-in, nothing is reported)");
    }

    public static void RegisterLogCallback(LogCallbackDelegate callback)
    {
        s_logCallback = callback;
    }
}
