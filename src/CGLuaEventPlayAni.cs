/*
 * Asks Lua to play an animation and bounds how long the event may run. OnStart arms a 10 second
 * limit, OnUpdate counts it down and calls OnFinish when it runs out, and SetEndTime can replace
 * the limit. OnFinish passes the stored data table to the Lua global DramaEvent_Release.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventPlayAni : CGLuaEvent
{
    /// <summary>
    /// The values start at 1 and are sent as integers under "loop", so ONCE arrives as 1 and LOOP
    /// as 2.
    /// </summary>
    public enum ANIMATIONMODE
    {
		ONCE = 1,	// 播放一次
        LOOP = 2,	// 循环播放
    }

	public bool extraAniClip;
	public bool adjustByHostProfAndSex;
	public string id;
	public string animationName;
	public int resourceID;
	public ANIMATIONMODE loop = ANIMATIONMODE.ONCE;
    public float speed = 1.0f;
    public float start;
    public float end = 1.0f;

	float endTime;

    protected override void OnStart()
    {
        // The limit is reset on every start, so a value passed to SetEndTime before OnStart is
        // overwritten.
        endTime = 10.0f; //playani播放时，默认10s后强制关闭。默认10s是给10s左右的剧情加的，为了防止终止剧情不当时影响到之后的剧情

        base.OnStart();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The countdown stops once endTime reaches 0. For example, 10 s with 0.02 s frames reaches
        // zero after about 500 updates.
        if (endTime > 0.0f)
        {
            endTime -= Time.deltaTime;
        }
        if (endTime <= 0.0f)
        {
            OnFinish();
        }
    }

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
        LuaDLL.lua_pushboolean(L, extraAniClip);
        LuaDLL.lua_setfield(L, -2, "extraAni");
        LuaDLL.lua_pushboolean(L, adjustByHostProfAndSex);
        LuaDLL.lua_setfield(L, -2, "adjustByHostProfAndSex");
        LuaDLL.lua_pushinteger(L, resourceID);
        LuaDLL.lua_setfield(L, -2, "resourceID");
        LuaDLL.lua_pushstring(L, animationName);
        LuaDLL.lua_setfield(L, -2, "animation");
        LuaDLL.lua_pushinteger(L, (int)loop);
        LuaDLL.lua_setfield(L, -2, "loop");
        LuaDLL.lua_pushnumber(L, speed);
        LuaDLL.lua_setfield(L, -2, "speed");
        LuaDLL.lua_pushnumber(L, start);
        LuaDLL.lua_setfield(L, -2, "starttime");
        LuaDLL.lua_pushnumber(L, end);
        LuaDLL.lua_setfield(L, -2, "endtime");
    }

    public override string GetEventType()
    {
        return "CGLuaEventPlayAni";
    }

    protected override void AddEventToLua(IntPtr L)
    {
        LuaStatic.addGameObject2Lua(L, this, GetEventType());
    }

	public void SetEndTime(float t)
	{
		endTime = t;
	}

	protected override void OnFinish ()
	{
        base.OnFinish();

        // Without a registered data table there is nothing to release, so only the base cleanup
        // runs.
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
        AddEventToLua(lua);

        // Four arguments sit above the function: a copy of the data table, the event type, the
        // drama identity, and this component as pushed by AddEventToLua.
        wLua.L.Call(4);  //4--参数个数

        LuaDLL.lua_pop(lua, 1);
	}
}
