/*
 * Reuses the player creation table from CGLuaEventCreatePlayer. It adds driverid and a shadow
 * flag, true by default, after the base fields.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventRideOn : CGLuaEventCreatePlayer
{
	public string driverid;
	public bool shadow = true;

    protected override void PushDataToLua(IntPtr L)
    {
        base.PushDataToLua(L);

        LuaDLL.lua_pushstring(L, driverid);
        LuaDLL.lua_setfield(L, -2, "driverid");
        LuaDLL.lua_pushboolean(L, shadow);
        LuaDLL.lua_setfield(L, -2, "shadow");
    }

	public override string GetEventType ()
	{
		return "CGLuaEventRideOn";
	}
}
