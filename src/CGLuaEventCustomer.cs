/*
 * Passes an integer type and a data string to Lua unchanged. This class gives neither value a
 * meaning of its own.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventCustomer : CGLuaEvent
{
	public int type;
	public string data;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushinteger(L, type);
        LuaDLL.lua_setfield(L, -2, "type");
        LuaDLL.lua_pushstring(L, data);
        LuaDLL.lua_setfield(L, -2, "data");
    }

    public override string GetEventType()
    {
        return "CGLuaEventCustomer";
    }
}
