/*
 * Requests an effect from Lua by resource id. When duration is positive, the event ends itself
 * after that many seconds. The default of -1 is sent as "time" and turns off this countdown.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventPlayFx : CGLuaEvent
{
	public string id;
	public int resourceID;
	public float duration = -1.0f;
    public bool isUI = false;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
        LuaDLL.lua_pushinteger(L, resourceID);
        LuaDLL.lua_setfield(L, -2, "resourceID");
        LuaDLL.lua_pushnumber(L, duration);
        LuaDLL.lua_setfield(L, -2, "time");

        LuaDLL.lua_pushboolean(L, isUI);
        LuaDLL.lua_setfield(L, -2, "isUI");
    }

	public  override string GetEventType()
	{
		return "CGLuaEventPlayFx";
	}

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // For example, a duration of 2 with 0.5 s frames reaches 0 on the fourth update. OnFinish
        // then runs once, because duration is no longer positive.
        if (duration > 0.0f)
        {
            duration -= Time.deltaTime;
            if (duration <= 0.0f)
            {
                OnFinish();
            }
        }
    }
}
