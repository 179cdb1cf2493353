/*
 * Base for trigger events. Every frame, while a Lua data table exists, it calls the Lua global
 * DramaEvent_Update with that table, the event type, the drama identity and the event object.
 */
using LuaInterface;
using UnityEngine;

public abstract class CGLuaEventTrigger : CGLuaEvent
{

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (mLuaDataTable == LUAREF.LUA_NOREF) return;
        var lua = wLua.L.L;
        LuaInterface.LuaDLL.lua_rawgeti(lua, LuaIndexes.LUA_REGISTRYINDEX, mLuaDataTable);
        LuaDLL.lua_getglobal(lua, "DramaEvent_Update");
        LuaDLL.lua_pushvalue(lua, -2);
        LuaDLL.lua_pushstring(lua, GetEventType());
        LuaDLL.lua_pushstring(lua, mDrama.identity);
        this.AddEventToLua(lua);
        wLua.L.Call(4);
        LuaDLL.lua_pop(lua, 1);
    }
}
