using System;
using UnityEngine;
using LuaInterface;
using WDE;

/// <summary>
/// Base of the drama steps that Lua carries out. Each step fills a Lua data table through
/// PushDataToLua; the table is kept as a registry ref in mLuaDataTable (LUA_NOREF while there is
/// none), and subclasses hand it to the Lua globals DramaEvent_Update / DramaEvent_Release
/// together with the object pushed by AddEventToLua.
/// </summary>
public abstract class CGLuaEvent : WEvent
{
    protected int mLuaDataTable = LUAREF.LUA_NOREF;

    /// <summary>
    /// Registers the step with its drama, builds the data table (kept in mLuaDataTable) and hands it
    /// to the Lua global DramaEvent_Start with the same four arguments as DramaEvent_Update and
    /// DramaEvent_Release: (table, GetEventType(), drama identity, AddEventToLua value). The hook
    /// is optional: without a DramaEvent_Start function the table is only kept. A step started
    /// again (after Reset) drops its old table first.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        if (wLua.L == null)
        {
            return;
        }
        IntPtr lua = wLua.L.L;
        ReleaseLuaData(lua);

        int top = LuaDLL.lua_gettop(lua);
        LuaDLL.lua_newtable(lua);
        try { PushDataToLua(lua); }
        catch { LuaDLL.lua_settop(lua, top); throw; }
        mLuaDataTable = LuaStatic.lua_ref(lua, LuaIndexes.LUA_REGISTRYINDEX);

        LuaDLL.lua_getglobal(lua, "DramaEvent_Start");
        if (!LuaDLL.lua_isfunction(lua, -1))
        {
            LuaDLL.lua_pop(lua, 1);
            return;
        }
        LuaDLL.lua_rawgeti(lua, LuaIndexes.LUA_REGISTRYINDEX, mLuaDataTable);
        LuaDLL.lua_pushstring(lua, GetEventType());
        LuaDLL.lua_pushstring(lua, mDrama != null ? mDrama.identity : null);
        AddEventToLua(lua);
        wLua.L.Call(4);
    }

    /// <summary>
    /// Drops the data table, then marks the step finished as every step does on release.
    /// </summary>
    public override void ReleaseResource()
    {
        if (wLua.L != null)
        {
            ReleaseLuaData(wLua.L.L);
        }
        base.ReleaseResource();
    }

    void ReleaseLuaData(IntPtr lua)
    {
        if (mLuaDataTable != LUAREF.LUA_NOREF)
        {
            LuaStatic.lua_unref(lua, LuaIndexes.LUA_REGISTRYINDEX, mLuaDataTable);
            mLuaDataTable = LUAREF.LUA_NOREF;
        }
    }

    /// <summary>
    /// Writes this step's fields into the table at the top of the stack; the base step has none.
    /// </summary>
    protected virtual void PushDataToLua(IntPtr L)
    {
    }

    /// <summary>
    /// Pushes exactly one value: the object Lua gets for this step. Steps with their own binding
    /// push themselves under their own type name.
    /// </summary>
    protected virtual void AddEventToLua(IntPtr L)
    {
        LuaStatic.addGameObject2Lua(L, this, "CGLuaEvent");
    }
}
