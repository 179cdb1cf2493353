// Stand-in for the LuaFramework / ToLua helper types that AutoTestMgr.cs uses (LuaASingleton<T>,
// LuaTable, LuaFunction): only the members AutoTestMgr calls, over the game's Lua state (wLua.L).
using LuaInterface;
using UnityEngine;

namespace Shared.Utility
{
    /// <summary>
    /// Base of MonoBehaviour singletons.
    /// </summary>
    public class LuaASingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
    }

    /// <summary>
    /// A Lua table held by a registry reference.
    /// </summary>
    public class LuaTable
    {
        private readonly int m_ref;

        public LuaTable(int reference)
        {
            m_ref = reference;
        }

        /// <summary>
        /// The function in field name of the table (a LuaFunction), or null when the field is not
        /// a function.
        /// </summary>
        public object GetLuaFunction(string name)
        {
            System.IntPtr L = wLua.L.L;
            LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, m_ref);
            LuaDLL.lua_getfield(L, -1, name);
            LuaDLL.lua_remove(L, -2);
            if (!LuaDLL.lua_isfunction(L, -1))
            {
                LuaDLL.lua_pop(L, 1);
                return null;
            }
            return new LuaFunction(LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX));
        }
    }

    /// <summary>
    /// A Lua function held by a registry reference.
    /// </summary>
    public class LuaFunction
    {
        private readonly int m_ref;

        public LuaFunction(int reference)
        {
            m_ref = reference;
        }

        /// <summary>
        /// Calls the function with no arguments; an error is logged the way the game's own calls
        /// log it (LuaState.Call).
        /// </summary>
        public void Call()
        {
            LuaDLL.lua_rawgeti(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_ref);
            wLua.L.Call(0);
        }
    }
}
