/*
 * Pushes three booleans to Lua: hide, which is on by default, and show_npc and show_hostplayer,
 * which are both off by default. Each is sent under a key equal to its field name.
 */
using System;
using UnityEngine;
using LuaInterface;


// 剧情中隐藏 或 显示 场景npc
public class CGLuaEventHideScene : CGLuaEvent
{
	public bool hide = true;	
    public bool show_npc = false;
    public bool show_hostplayer = false;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushboolean(L, hide);
        LuaDLL.lua_setfield(L, -2, "hide");
        LuaDLL.lua_pushboolean(L, show_npc);
        LuaDLL.lua_setfield(L, -2, "show_npc");
        LuaDLL.lua_pushboolean(L, show_hostplayer);
        LuaDLL.lua_setfield(L, -2, "show_hostplayer");
    }

	public  override string GetEventType()
	{
		return "CGLuaEventHideScene";
	}
}
