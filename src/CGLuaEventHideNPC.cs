/*
 * Sends only a hide flag to Lua, true by default. No target id is passed with it.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventHideNPC : CGLuaEvent
{
	public bool hide = true;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushboolean(L, hide);
        LuaDLL.lua_setfield(L, -2, "hide");
    }

    public override string GetEventType()
    {
        return "CGLuaEventHideNPC";
    }
}
