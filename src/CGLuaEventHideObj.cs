/*
 * Sends Lua an object id and whether to hide that object. hide defaults to true, so a newly added
 * event hides its object unless the flag is cleared.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventHideObj : CGLuaEvent
{
	public string id;
	public bool hide = true;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushboolean(L, hide);
        LuaDLL.lua_setfield(L, -2, "hide");
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
    }

    public override string GetEventType()
    {
        return "CGLuaEventHideObj";
    }
}
