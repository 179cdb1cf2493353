/*
 * Sends Lua the inHand flag and a hostid string. Their defaults are false and an empty string, so
 * an untouched event still pushes a string value.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventHostPlayerChangeWeapon : CGLuaEvent
{
	public bool inHand = false;
	public string hostid = string.Empty;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushboolean(L, inHand);
        LuaDLL.lua_setfield(L, -2, "inHand");

        LuaDLL.lua_pushstring(L, hostid);
        LuaDLL.lua_setfield(L, -2, "hostid");
    }

    public override string GetEventType()
    {
        return "CGLuaEventHostPlayerChangeWeapon";
    }
}
