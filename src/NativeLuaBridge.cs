using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Event bridge between C# components and the Lua side, keyed by event id (10002: host gliding
/// state for UIJoystick; 20003: screenshot file name from ECGameUtility). C# listeners register
/// per id; one listener per id, a second registration replaces the first.
/// </summary>
public class NativeLuaBridge
{
    static readonly Dictionary<int, Action<JsonData>> s_luaEventHandlers = new Dictionary<int, Action<JsonData>>();

    /// <summary>
    /// Called once per Lua state from LuaState.RegisterCSFuncs. The Lua functions it installs are
    /// not named anywhere in the C# code.
    /// </summary>
    public static void Init(IntPtr L)
    {
        throw new System.NotImplementedException("pending: [C]");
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
    /// Hands an event from C# to the Lua side; the receiving Lua function is not named anywhere in
    /// the C# code.
    /// </summary>
    public static void SendNativeEvent(int eventId, JsonData data)
    {
        throw new System.NotImplementedException("pending: [C]");
    }
}
