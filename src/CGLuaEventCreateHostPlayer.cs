/*
 * Sends Lua the settings for creating the host player: id, scale, hide and hideShadow flags,
 * creation flags as a number, and an optional start Transform. In the editor, a green gizmo line
 * runs from this object to that start point.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventCreateHostPlayer : CGLuaEvent
{
	public enum CreateFlags
	{
		NORMAL,
		TRANSFORM,
		SEXSCHOOL,
	}
	
	public string id = "hostplayer";
	public float scale = 1.0f;
	public Transform initPos;
	public bool hide;
	public CreateFlags createFlags = CreateFlags.NORMAL;
	public bool hideShadow = false;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");

        LuaDLL.lua_pushnumber(L, scale);
        LuaDLL.lua_setfield(L, -2, "scale");
        
        LuaDLL.lua_pushboolean(L, hide);
        LuaDLL.lua_setfield(L, -2, "hide");

        LuaDLL.lua_pushnumber(L, (int)createFlags);
        LuaDLL.lua_setfield(L, -2, "createFlags");

        LuaDLL.lua_pushboolean(L, hideShadow);
        LuaDLL.lua_setfield(L, -2, "hideShadow");

		// initPos is optional. When it is null, the "initPos" key is never set, so Lua sees nil
		// there.
		if (null != initPos)
		{
			LuaStatic.addGameObject2Lua(L, initPos, "Transform");
			LuaDLL.lua_setfield(L, -2, "initPos");
		}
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

	public override string GetEventType()
	{
		return "CGLuaEventCreateHostPlayer";
	}
}
