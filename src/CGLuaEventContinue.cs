/*
 * Holds the drama for a set time. OnUpdate adds each frame's delta to mContinueTime and calls
 * Finish once that total reaches continueTime.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventContinue : CGLuaEvent
{
	public int action;
	public float continueTime;
	
	protected float mContinueTime;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushnumber(L, action);
        LuaDLL.lua_setfield(L, -2, "action");
        LuaDLL.lua_pushnumber(L, continueTime);
        LuaDLL.lua_setfield(L, -2, "continueTime");
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        mContinueTime += Time.deltaTime;
        // With continueTime at 0 or below, the first update already finishes the event.
        if (mContinueTime >= continueTime)
        {
            Finish();
        }
    }

    public override string GetEventType()
    {
        return "CGLuaEventContinue";
    }
}
