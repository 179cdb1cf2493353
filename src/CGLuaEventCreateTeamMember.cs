/*
 * Sends Lua the settings for creating a team member: id, slot in the team, scale, the hide flag
 * and an optional start Transform. In the editor, that Transform is drawn as a green line from
 * this object.
 */
using System;
using UnityEngine;
using LuaInterface;


public class CGLuaEventCreateTeamMember : CGLuaEvent
{
	public string id;
	public int m_posInTeam;
	public float scale = 1.0f;
	public Transform initPos;
	public bool hide;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
        // The field m_posInTeam is written under the key "posInTeam".
        LuaDLL.lua_pushinteger(L, m_posInTeam);
        LuaDLL.lua_setfield(L, -2, "posInTeam");
        LuaDLL.lua_pushnumber(L, scale);
        LuaDLL.lua_setfield(L, -2, "scale");
        
        LuaDLL.lua_pushboolean(L, hide);
        LuaDLL.lua_setfield(L, -2, "hide");

        // A null initPos leaves the key unset rather than pushing a value.
        if (null != initPos)
        {
            LuaStatic.addGameObject2Lua(L, initPos, "Transform");
            LuaDLL.lua_setfield(L, -2, "initPos");
        }
    }

	public override string GetEventType()
	{
		return "CGLuaEventCreateTeamMember";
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
