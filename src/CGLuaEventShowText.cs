/*
 * A drama event that counts its time down each frame and finishes when it reaches zero. On
 * finishing it calls the Lua global DramaEvent_Release.
 */
using UnityEngine;
using LuaInterface;

public class CGLuaEventShowText : CGLuaEvent
{
	public int resourceID;
	public float time = 3;
	
	// Update is called once per frame
	protected override void OnUpdate ()
	{
        base.OnUpdate();
        // A time of zero or less never finishes from here. Because time is decremented in place,
        // Lua receives the remaining time.
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                Finish();
            }
        }
	}

    protected override void PushDataToLua(System.IntPtr L)
    {
        LuaDLL.lua_pushnumber(L, time);
        LuaDLL.lua_setfield(L, -2, "time");
        LuaDLL.lua_pushnumber(L, resourceID);
        LuaDLL.lua_setfield(L, -2, "resourceID");
    }

    public override string GetEventType()
    {
        return "CGLuaEventShowText";
    }

    protected override void OnFinish()
    {
        base.OnFinish();
        // Without a Lua data table there is nothing to release.
        if (mLuaDataTable == LUAREF.LUA_NOREF) return;
        var lua = wLua.L.L;
        // Pushes the data table, then the function, a copy of the table, the event type, the drama
        // identity and the event object. The call consumes the function and its four arguments,
        // and the pop then removes the table left underneath.
        LuaInterface.LuaDLL.lua_rawgeti(lua, LuaIndexes.LUA_REGISTRYINDEX, mLuaDataTable);
        LuaDLL.lua_getglobal(lua, "DramaEvent_Release");
        LuaDLL.lua_pushvalue(lua, -2);
        LuaDLL.lua_pushstring(lua, GetEventType());
        LuaDLL.lua_pushstring(lua, mDrama.identity);
        this.AddEventToLua(lua);
        wLua.L.Call(4);
        LuaDLL.lua_pop(lua, 1);
    }
}
