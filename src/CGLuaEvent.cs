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
    /// Builds the data table and announces the step to Lua. The Lua start hook is not named
    /// anywhere in the C# code.
    /// </summary>
    protected override void OnStart()
    {
        throw new System.NotImplementedException("pending: [K]");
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
