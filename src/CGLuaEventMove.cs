/*
 * Moves an object by delegating to a WEventMove component on the same GameObject. AddEventToLua
 * throws if that component is missing and otherwise hands it to Lua. PushDataToLua sends the id,
 * the target id, the mover's driver type and a Y-offset flag.
 */
using System;
using UnityEngine;
using LuaInterface;
using WDE;


public class CGLuaEventMove : CGLuaEvent
{
	public string id;

	public string targetid;

	public bool offsetYForLuoli = false;

	WEventMove mMoveEvent;

    protected override void PushDataToLua(IntPtr L)
    {
        mMoveEvent = GetComponent<WDE.WEventMove>();

        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
        LuaDLL.lua_pushinteger(L, (int)mMoveEvent.mDriverType);
        LuaDLL.lua_setfield(L, -2, "driverType");

        LuaDLL.lua_pushstring(L, targetid);
        LuaDLL.lua_setfield(L, -2, "targetid");

        LuaDLL.lua_pushboolean(L, offsetYForLuoli);
        LuaDLL.lua_setfield(L, -2, "offsetYForLuoli");
    }

    protected override void AddEventToLua(IntPtr L)
    {
        mMoveEvent = GetComponent<WDE.WEventMove>();
        if (null == mMoveEvent)
        {
            throw (new System.Exception ("Could't not find WEventMove Component"));
        }

        LuaStatic.addGameObject2Lua(L, mMoveEvent, "WEventMove");
    }

	public override string GetEventType ()
	{
		return "CGLuaEventMove";
	}

	/// <summary>
	/// Returns false until one of the push methods has looked up mMoveEvent. After that, completion
	/// is whatever WEventMove reports.
	/// </summary>
	public override bool IsFinish ()
	{
		if (null == mMoveEvent)
		{
			return false;
		}
		
		return mMoveEvent.IsFinish();
	}

	void OnDrawGizmos()
	{
	}
}
