using System;
using System.Collections.Generic;
using LitJson;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Event bridge between C# components and the Lua side, keyed by event id (10002: host gliding
/// state for UIJoystick; 20003: screenshot file name from ECGameUtility). C# listeners register
/// per id; one listener per id, a second registration replaces the first.
/// </summary>
public class NativeLuaBridge
{
    static readonly Dictionary<int, Action<JsonData>> s_luaEventHandlers = new Dictionary<int, Action<JsonData>>();

    // The Lua state Init ran for; SendNativeEvent calls into it.
    static IntPtr s_L;

    /// <summary>
    /// Called once per Lua state from LuaState.RegisterCSFuncs. Installs the global table
    /// NativeLuaBridge with SendLuaEvent(eventId, json), by which Lua hands an event (a JSON object
    /// text) to the C# listener of that id. Lua receives C# events by setting
    /// NativeLuaBridge.OnNativeEvent = function(eventId, json) ... end.
    /// </summary>
    public static void Init(IntPtr L)
    {
        s_L = L;
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstdcallcfunction(L, SendLuaEvent);
        LuaDLL.lua_setfield(L, -2, "SendLuaEvent");
        LuaDLL.lua_setglobal(L, "NativeLuaBridge");
    }

    /// <summary>
    /// Lua: NativeLuaBridge.SendLuaEvent(eventId, json). Returns true when a C# listener took it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SendLuaEvent(IntPtr L)
    {
        int eventId = LuaDLL.lua_tointeger(L, 1);
        string json = LuaDLL.lua_tostring(L, 2);
        Action<JsonData> handler;
        if (!s_luaEventHandlers.TryGetValue(eventId, out handler))
        {
            LuaDLL.lua_pushboolean(L, false);
            return 1;
        }
        handler(string.IsNullOrEmpty(json) ? new JsonData() : JsonMapper.ToObject(json));
        LuaDLL.lua_pushboolean(L, true);
        return 1;
    }

    public static void RegisterLuaEvent(int eventId, Action<JsonData> handler)
    {
        s_luaEventHandlers[eventId] = handler;
    }

    public static void UnregisterLuaEvent(int eventId)
    {
        s_luaEventHandlers.Remove(eventId);
    }

    /// <summary>
    /// Hands an event from C# to the Lua side: calls NativeLuaBridge.OnNativeEvent(eventId, json)
    /// when the scripts have set it. A Lua error is logged.
    /// </summary>
    public static void SendNativeEvent(int eventId, JsonData data)
    {
        IntPtr L = s_L;
        if (L == IntPtr.Zero || wLua.L == null || wLua.L.L != L)
            return;
        int top = LuaDLL.lua_gettop(L);
        LuaDLL.lua_getglobal(L, "NativeLuaBridge");
        if (LuaDLL.lua_istable(L, -1))
        {
            LuaDLL.lua_getfield(L, -1, "OnNativeEvent");
            if (LuaDLL.lua_isfunction(L, -1))
            {
                LuaDLL.lua_pushinteger(L, eventId);
                LuaDLL.lua_pushstring(L, data == null ? "{}" : data.ToJson());
                if (LuaDLL.lua_pcall(L, 2, 0, 0) != 0)
                    Debug.LogError("NativeLuaBridge.OnNativeEvent: " + LuaDLL.lua_tostring(L, -1));
            }
        }
        LuaDLL.lua_settop(L, top);
    }
}
