/*
 * Sends Lua one id string under the key "id", written into the table on top of the stack.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventCameraAttach : CGLuaEvent
{
    public string id;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
    }

    public override string GetEventType()
    {
        return "CGLuaEventCameraAttach";
    }
}
