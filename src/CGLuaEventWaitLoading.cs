/*
 * A drama event that sends its suspend and resume_after_loading flags to Lua under those same
 * field names. Both flags default to false.
 */
using System;
using LuaInterface;
using UnityEngine;

public class CGLuaEventWaitLoading : CGLuaEvent
{
    public bool/*_DYN_*/suspend = false;//为true需要挂起，不是挂起自己，而是如果跳过的话，一定等到loading界面结束后手动开启non-control 模式
    public bool/*_DYN_*/resume_after_loading = false;//为true需要手动开启non-control模式，也就是loading结束后应该处于non-control状态

    protected override void PushDataToLua(System.IntPtr L)
    {
        LuaDLL.lua_pushboolean(L, suspend);
        LuaDLL.lua_setfield(L, -2, "suspend");
        LuaDLL.lua_pushboolean(L, resume_after_loading);
        LuaDLL.lua_setfield(L, -2, "resume_after_loading");
    }

    public override string GetEventType()
    {
        return "CGLuaEventWaitLoading";
    }
}
