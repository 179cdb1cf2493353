/*
 * Unity component that sets itself as the singleton in Awake, gets the Android UnityPlayer class
 * and calls UGCSDKInterface.InitCallback. Its handlers forward a single string to a Lua function
 * stored for their event type, and do nothing when no function is registered.
 */
using System.Security.Cryptography;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using UnityEngine;
using LuaInterface;

public class UGCSDK : MonoBehaviour
{
    public static AndroidJavaClass unityPlayer;

    private static UGCSDK _instance;

    public static UGCSDK Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // Whichever instance runs Awake last becomes the one that Instance returns.
        _instance = this;
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        UGCSDKInterface.InitCallback();
    }

    public void initSDK(bool front, int video_quality, int beauty_depth, int whitening_depth, int min_time, int max_time)
    {
    }

    public void doGetVideoPath(int nType)
    {
    }

    public void playVideo(int type, string path, string coverPath)
    {
    }

    private static string m_CpuType;
    public string GetCpuType()
    {
        return m_CpuType;
    }

    private void onGetVideoPathFailed(string msg)
    {
        int nType = UGCSDKInterface.Type_OnGetImagePathFailed;
        int nRef = UGCSDKInterface.GetCallback(nType);
        // nRef is a Lua registry reference. The function is pushed first and the string second, so
        // Call(1) invokes it with one argument.
        if (nRef != LUAREF.LUA_NOREF)
        {
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, nRef);
            LuaDLL.lua_pushstring(wLua.L.L, msg);
            wLua.L.Call(1);
        }
    }

    private void onGetVideoPathSuccess(string localPath)
    {
        int nType = UGCSDKInterface.Type_OnGetVideoPathSuccess;
        int nRef = UGCSDKInterface.GetCallback(nType);
        if (nRef != LUAREF.LUA_NOREF)
        {
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, nRef);
            // Same pattern as above: the registry function, then the local path as its one
            // argument.
            LuaDLL.lua_pushstring(wLua.L.L, localPath);
            wLua.L.Call(1);
        }
    }

    public void showAndroidToast(string info)
    {
        int nType = UGCSDKInterface.Type_ShowFailedWarning;
        int nRef = UGCSDKInterface.GetCallback(nType);
        if (nRef != LUAREF.LUA_NOREF)
        {
            // Despite its name, this method does not show a toast; it only passes the text to the
            // Lua function registered for the warning type.
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, nRef);
            LuaDLL.lua_pushstring(wLua.L.L, info);
            wLua.L.Call(1);
        }
    }
}
