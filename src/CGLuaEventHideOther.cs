/*
 * Passes one string, eventName, to Lua under the same key. Nothing else is sent with it.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventHideOther : CGLuaEvent
{
	public string eventName;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, eventName);
        LuaDLL.lua_setfield(L, -2, "eventName");
    }

    public override string GetEventType()
    {
        return "CGLuaEventHideOther";
    }
}
