using UnityEngine;
using LuaInterface;

/// <summary>
/// Receives animation events on its object for Lua. Lua hands it a message table and an instance
/// table (both as registry refs) through SetMsgTable; the component owns both refs. The animation
/// event functions that use them are not in the C# code.
/// </summary>
public class AnimEvent : MonoBehaviour
{
    int m_luaTableRef = LUAREF.LUA_NOREF;
    int m_luaInstanceRef = LUAREF.LUA_NOREF;

    public void SetMsgTable(int msgTableRef, int instanceRef)
    {
        ReleaseRefs();
        m_luaTableRef = msgTableRef;
        m_luaInstanceRef = instanceRef;
    }

    void OnDestroy()
    {
        ReleaseRefs();
    }

    void ReleaseRefs()
    {
        if (wLua.L == null)
            return;
        var l = wLua.L.L;
        if (m_luaTableRef != LUAREF.LUA_NOREF)
            LuaStatic.lua_unref(l, LuaIndexes.LUA_REGISTRYINDEX, m_luaTableRef);
        if (m_luaInstanceRef != m_luaTableRef && m_luaInstanceRef != LUAREF.LUA_NOREF)
            LuaStatic.lua_unref(l, LuaIndexes.LUA_REGISTRYINDEX, m_luaInstanceRef);
        m_luaTableRef = LUAREF.LUA_NOREF;
        m_luaInstanceRef = LUAREF.LUA_NOREF;
    }
}
