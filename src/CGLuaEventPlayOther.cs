/*
 * Starts another named event, either GUI or other, and waits on WEvent components. SetEvent
 * collects the active WEvent components under a GameObject and gives each of them this drama.
 * OnUpdate finishes only after every collected WEvent reports that it is done.
 */
using System;
using UnityEngine;
using LuaInterface;
using WDE;


public class CGLuaEventPlayOther : CGLuaEvent
{
	public enum EVENTTYPE
	{
		GUI,
		OTHER,
	}
	
	public string mEventName;
	public EVENTTYPE mEventType;
    public int DynGUIFxPath;
    public int DynGUIStringID;
    public bool CannotSkip;

	GameObject mGo;
	WEvent[] mEvents;

    protected override void PushDataToLua(IntPtr L)
    {
        LuaDLL.lua_pushstring(L, mEventName);
        LuaDLL.lua_setfield(L, -2, "event");
        LuaDLL.lua_pushinteger(L, (int)mEventType);
        LuaDLL.lua_setfield(L, -2, "type");
        LuaDLL.lua_pushinteger(L, DynGUIFxPath);
        LuaDLL.lua_setfield(L, -2, "fxPath");
        LuaDLL.lua_pushinteger(L, DynGUIStringID);
        LuaDLL.lua_setfield(L, -2, "stringID");

        LuaDLL.lua_pushboolean(L, CannotSkip);
        LuaDLL.lua_setfield(L, -2, "cannotSkip");
    }

    protected override void AddEventToLua(IntPtr L)
    {
        LuaStatic.addGameObject2Lua(L, this, GetEventType());
    }

	public override string GetEventType()
	{
		return "CGLuaEventPlayOther";
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		
		// Until SetEvent has been called there is nothing to wait on, so the event does not finish
		// here.
		if (null != mEvents)
		{
			foreach (WEvent e in mEvents)
			{
				if (!e.IsFinish())
				{
					return;
				}
			}
			
			OnFinish();
		}
	}
	
	public void SetEvent(GameObject go)
	{
		mGo = go;
		// Passing false skips inactive children.
		mEvents = go.GetComponentsInChildren<WEvent>(false);
		foreach (WEvent e in mEvents)
		{
			e.SetDrama(mDrama);
		}
	}
}
