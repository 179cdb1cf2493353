/*
 * Sends Lua the settings for creating a player model from resourceID: id, scale, the hide flag and
 * an optional start Transform. CGLuaEventRideOn derives from this class and extends the same
 * table. In the editor, a green line runs from this object to initPos.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventCreatePlayer : CGLuaEvent
{
	public string id;
	public int resourceID;
	public float scale = 1.0f;
	public Transform initPos;
	public bool hide;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
        LuaDLL.lua_pushinteger(L, resourceID);
        LuaDLL.lua_setfield(L, -2, "resourceID");
        LuaDLL.lua_pushnumber(L, scale);
        LuaDLL.lua_setfield(L, -2, "scale");
        
        LuaDLL.lua_pushboolean(L, hide);
        LuaDLL.lua_setfield(L, -2, "hide");

        // Without initPos, no "initPos" field is written.
        if (null != initPos)
        {
            LuaStatic.addGameObject2Lua(L, initPos, "Transform");
            LuaDLL.lua_setfield(L, -2, "initPos");
        }
    }

	public override string GetEventType()
	{
		return "CGLuaEventCreatePlayer";
	}

    void OnDrawGizmos()
    {
        if (null != initPos)
        {
            Color oldColor = Gizmos.color;
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, initPos.position);

            Gizmos.color = oldColor;
        }
    }
}
