/*
 * Shows pop-up text with a title, name and description through Lua, along with typing speed, wait
 * time and a screen-freeze flag. OnUpdate counts the timeout down and calls Finish when it passes
 * zero. OnFinish then hands the stored data table to the Lua global DramaEvent_Release. A timeout
 * of zero or below never expires here.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventPopText : CGLuaEvent
{
	public bool frozenScreen = false;

	public string title = string.Empty;
	public string name = string.Empty;
	public string desc = string.Empty;
	public float speed = 10.0f;
	public float waitTime = 2.0f;
	public float timeout = 10.0f;

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (timeout > 0.0f)
        {
            // The countdown subtracts the fixed timestep on each update. For example, a 10 s
            // timeout with a 0.02 s fixed step lasts 500 updates, whatever the frame rate.
            timeout -= Time.fixedDeltaTime;
            if (timeout <= 0.0f)
            {
                Finish();
            }
        }
    }

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushnumber(L, timeout);
        LuaDLL.lua_setfield(L, -2, "timeout");
        LuaDLL.lua_pushstring(L, title);
        LuaDLL.lua_setfield(L, -2, "title");
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_setfield(L, -2, "name");
        LuaDLL.lua_pushstring(L, desc);
        LuaDLL.lua_setfield(L, -2, "desc");
        LuaDLL.lua_pushnumber(L, speed);
        LuaDLL.lua_setfield(L, -2, "speed");
        LuaDLL.lua_pushnumber(L, waitTime);
        LuaDLL.lua_setfield(L, -2, "wait_time");
        LuaDLL.lua_pushboolean(L, frozenScreen);
        LuaDLL.lua_setfield(L, -2, "frozen_screen");
    }

    public  override string GetEventType()
    {
        return "CGLuaEventPopText";
    }

	protected override void OnFinish ()
	{
        base.OnFinish();

        // With no registered table, no release call is made.
        if (mLuaDataTable == LUAREF.LUA_NOREF)
        {
            return;
        }

        IntPtr lua = wLua.L.L;

        LuaDLL.lua_rawgeti(lua, LuaIndexes.LUA_REGISTRYINDEX, mLuaDataTable);

        LuaDLL.lua_getglobal(lua, "DramaEvent_Release");
        LuaDLL.lua_pushvalue(lua, -2);
        LuaDLL.lua_pushstring(lua, GetEventType());
        LuaDLL.lua_pushstring(lua, mDrama.identity);
        // This class does not override AddEventToLua, so the fourth argument is whatever the base
        // version pushes.
        AddEventToLua(lua);

        wLua.L.Call(4);  //4--参数个数

        LuaDLL.lua_pop(lua, 1);
	}
}
