/*
 * Scales an object over time. PushDataToLua requires a non-empty id and sends the id, the time and
 * the target scale. AddEventToLua hands this component to Lua, and Scale runs a uniform
 * iTween.ScaleTo. OnUpdate counts time down and calls OnFinish once it reaches zero.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventScale : CGLuaEvent
{
	public float scale = 1.0f;
    public float time = 1.0f;
    public string id = string.Empty;

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (time > 0.0f)
        {
            time -= Time.deltaTime;
        }

        if (time <= 0.0f)
        {
            OnFinish();
        }
    }

    protected override void PushDataToLua(IntPtr L)
    {
        // An empty id stops the push with an exception that names this GameObject.
        if (string.IsNullOrEmpty(id))
        {
            throw new System.Exception("not set EventScale id," + gameObject.name);
        }
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
        LuaDLL.lua_pushnumber(L, time);
        LuaDLL.lua_setfield(L, -2, "time");
        LuaDLL.lua_pushnumber(L, scale);
        LuaDLL.lua_setfield(L, -2, "scale");
    }

    public override string GetEventType()
    {
        return "CGLuaEventScale";
    }

    protected override void AddEventToLua(IntPtr L)
    {
        LuaStatic.addGameObject2Lua(L, this, GetEventType());
    }

    public void Scale(GameObject go, float scale_, float time_)
    {
        iTween.ScaleTo(go, new Vector3(scale_, scale_, scale_), time_);
    }
}
