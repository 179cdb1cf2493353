/*
 * Tells Lua whether to show or hide the host player or other players, sending both choices as
 * integers.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventControlInGameObj : CGLuaEvent
{
    public enum CONTROLACTION
    {
        SHOW,
        HIDE
    }

    public enum CONTROLOBJECT
    {
        HOSTPLAYER,
        OTHERPLAYER
    }

    public CONTROLACTION action;
    public CONTROLOBJECT controlObject;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushinteger(L, (int)action);
        LuaDLL.lua_setfield(L, -2, "action");

        // This value goes under the key "object", not "controlObject". HOSTPLAYER is 0 and
        // OTHERPLAYER is 1.
        LuaDLL.lua_pushinteger(L, (int)controlObject);
        LuaDLL.lua_setfield(L, -2, "object");
    }

    public override string GetEventType()
    {
        return "CGLuaEventControlInGameObj";
    }
}
