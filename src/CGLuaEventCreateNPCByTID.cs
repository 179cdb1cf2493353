/*
 * Sends Lua the settings for creating an NPC from TID: id, TID as an integer, scale, the hide flag
 * and, when set, the start Transform. The editor gizmo draws a green line from this object to
 * initPos.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventCreateNPCByTID : CGLuaEvent
{
	public string id;
	public int TID;
	public float scale = 1.0f;
	public Transform initPos;
	public bool hide;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
        LuaDLL.lua_pushinteger(L, TID);
        LuaDLL.lua_setfield(L, -2, "TID");
        LuaDLL.lua_pushnumber(L, scale);
        LuaDLL.lua_setfield(L, -2, "scale");
        
        LuaDLL.lua_pushboolean(L, hide);
        LuaDLL.lua_setfield(L, -2, "hide");

        // When initPos is null this block is skipped, so "initPos" stays nil on the Lua side.
        if (null != initPos)
        {
            LuaStatic.addGameObject2Lua(L, initPos, "Transform");
            LuaDLL.lua_setfield(L, -2, "initPos");
        }
    }

	public override string GetEventType()
	{
		return "CGLuaEventCreateNPCByTID";
	}

    void OnDrawGizmos()
    {
        if (null != initPos)
        {
            // The gizmo color is saved here and restored afterwards, so later gizmo drawing keeps
            // its own color.
            Color oldColor = Gizmos.color;
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, initPos.position);

            Gizmos.color = oldColor;
        }
    }
}
