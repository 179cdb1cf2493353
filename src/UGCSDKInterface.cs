/*
 * Exposes the UGCSDK video service to Lua as global functions, and keeps Lua callback functions in
 * a fixed table of registry references indexed by type id. Register installs the functions and
 * InitCallback marks every slot empty. Lua then calls UGCSDK_SetCallBack to store a function per
 * type and UGCSDK_ClearCallBacks to release them all. Each entry point reads its arguments by
 * stack position, returns no result when UGCSDK.Instance is null, and otherwise forwards them to
 * the instance.
 */
using System;
using UnityEngine;

using LuaInterface;



/// <summary>
/// Static bridge between Lua and the UGCSDK video capture service. It uses its own callback table
/// and type ids, separate from ZENROVANInterface, with the same rules.
/// </summary>
public class UGCSDKInterface
{
    /// <summary>
    /// These ids overlap numerically with the ZENROVAN types, but they index this class's own
    /// callbackList.
    /// </summary>
    public static int Type_ShowFailedWarning = 1;
    public static int Type_OnGetVideoPathSuccess = 2;
    public static int Type_OnGetImagePathFailed = 3;

    /// <summary>
    /// callbackList is sized from this value once, when the class is initialized, so ids from 1 to
    /// 29 fit.
    /// </summary>
    public static int Max_Callbacks = 30;

    /// <summary>
    /// Each slot holds a registry reference key, or LUA_NOREF when no function is stored.
    /// </summary>
    static int[] callbackList = new int[Max_Callbacks];

    public static int GetCallback(int cbType)
    {
        // There is no range check here, so a type outside 0 to Max_Callbacks - 1 throws
        // IndexOutOfRangeException.
        return callbackList[cbType];
    }

    public static void InitCallback()
    {
        for (int i = 0; i < Max_Callbacks; i++)
        {
            callbackList[i] = LUAREF.LUA_NOREF;
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UGCSDK_SetCallBack(IntPtr L)
    {
        int cbType = LuaDLL.lua_tointeger(L, 1);
        // lua_tointeger gives 0 for a missing or non-numeric type, and the cbType > 0 test then
        // rejects it.
        if (LuaDLL.lua_isfunction(L, 2) && cbType > 0 && cbType < (int)Max_Callbacks)
        {
            LuaDLL.lua_pushvalue(L, 2);
            // lua_ref stores and pops the copy pushed just above, leaving argument 2 in place; the
            // key it returns becomes the slot's value.
            callbackList[cbType] = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
        }
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UGCSDK_ClearCallBacks(IntPtr L)
    {
        for (int i = 0; i < (int)Max_Callbacks; i++)
        {
            if (callbackList[i] != LUAREF.LUA_NOREF)
            {
                LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, callbackList[i]);
                callbackList[i] = LUAREF.LUA_NOREF;
            }
        }
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UGCSDK_InitSDK(IntPtr L)
    {
        // Returning 0 pushes no results, so Lua gets nothing back and no error when the service
        // does not exist.
        if (UGCSDK.Instance == null)
            return 0;

        bool realTimeUpload = LuaDLL.lua_toboolean(L, 1);
        int width = LuaDLL.lua_tointeger(L, 2);
        int height = LuaDLL.lua_tointeger(L, 3);
        int maxtime = LuaDLL.lua_tointeger(L, 4);
        int recordTime = LuaDLL.lua_tointeger(L, 5);
        // Missing trailing arguments read as 0, and a missing first argument reads as false.
        int logLevel = LuaDLL.lua_tointeger(L, 6);

        UGCSDK.Instance.initSDK(realTimeUpload, width, height, maxtime, recordTime, logLevel);

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UGCSDK_DoGetVideoPath(IntPtr L)
    {        
        if (UGCSDK.Instance == null)
            return 0;
        int duration = LuaDLL.lua_tointeger(L, 1);
        UGCSDK.Instance.doGetVideoPath(duration);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UGCSDK_PlayVideo(IntPtr L)
    {
        if (UGCSDK.Instance == null)
            return 0;

        int index = LuaDLL.lua_tointeger(L, 1);
        string relativeFilePath = LuaDLL.lua_tostring(L, 2);
        string title = LuaDLL.lua_tostring(L, 3);
        // Arguments are forwarded in the order they were read: index, path, title.
        UGCSDK.Instance.playVideo(index,relativeFilePath,title);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UGCSDK_GetCpuType(IntPtr L)
    {
        if (UGCSDK.Instance == null)
            return 0;

        string ret = UGCSDK.Instance.GetCpuType();

        LuaDLL.lua_pushstring(L, ret);

        // One string was pushed, so the Lua caller receives it as the single return value.
        return 1;
    }

    public static void Register(IntPtr L)
    {
        // Each pair pushes a function and stores it under its global name. InitCallback is not
        // exposed, so it has to be run from C# before Lua stores callbacks.
        LuaDLL.lua_pushstdcallcfunction(L, UGCSDK_InitSDK);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "UGCSDK_InitSDK");

        LuaDLL.lua_pushstdcallcfunction(L, UGCSDK_SetCallBack);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "UGCSDK_SetCallBack");

        LuaDLL.lua_pushstdcallcfunction(L, UGCSDK_ClearCallBacks);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "UGCSDK_ClearCallBacks");

        LuaDLL.lua_pushstdcallcfunction(L, UGCSDK_PlayVideo);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "UGCSDK_PlayVideo");

        LuaDLL.lua_pushstdcallcfunction(L, UGCSDK_DoGetVideoPath);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "UGCSDK_DoGetVideoPath");

        LuaDLL.lua_pushstdcallcfunction(L, UGCSDK_GetCpuType);
        LuaDLL.lua_setfield(L, LuaIndexes.LUA_GLOBALSINDEX, "UGCSDK_GetCpuType");
    }
}
