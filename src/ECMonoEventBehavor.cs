/*
 * Forwards this object's trigger enter and exit events to one Lua function kept as a registry
 * reference. SetCallBack installs the function, and the component releases the reference when it
 * is replaced or destroyed. Each event calls the function with the other collider and a state of 1
 * for enter or 0 for exit.
 */
using UnityEngine;
using LuaInterface;
public class ECMonoEventBehavor : MonoBehaviour
{
    private LuaInterface.LUACALLBACKFUNC m_cbref = null;
    void OnTriggerEnter(Collider other)
    {
        CallLuaFunc(other, 1, "Collider");
    }
    void OnTriggerExit(Collider other)
    {
        CallLuaFunc(other, 0, "Collider");
    }
    /// <summary>
    /// The stack is built as function, collider (wrapped with the "Collider" type), state, and then
    /// called with 2 arguments. Nothing happens without a callback or a live Lua state.
    /// </summary>
    void CallLuaFunc(UnityEngine.Object obj, int state, string mt)
    {
        if (m_cbref != null && wLua.L != null)
        {
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbref.funcRef);
            LuaStatic.addGameObject2Lua(wLua.L.L, obj, mt);
            LuaDLL.lua_pushinteger(wLua.L.L, state);
            wLua.L.Call(2);
        }
    }
    /// <summary>
    /// The old registry reference is released before the new one is stored. Passing null only
    /// clears the callback.
    /// </summary>
    public void SetCallBack(LuaInterface.LUACALLBACKFUNC cbref = null)
    {
        if (m_cbref != null)
        {
            LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbref.funcRef);
            m_cbref = null;
        }
        m_cbref = cbref;
    }
    void OnDestroy()
    {
        if (m_cbref != null)
        {
            LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_cbref.funcRef);
            m_cbref = null;
        }
    }
}
