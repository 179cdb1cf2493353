// Stand-in for the LuaFramework AppFacade and its Lua state (used by AutoTestMgr.cs only). There is
// one Lua state here, the game's own (wLua.L): the facade hands it out, and a "meta table" is the
// global table of that name.
using System;
using LuaInterface;
using Shared.Utility;

public class AppFacade
{
    private static readonly AppFacade s_instance = new AppFacade();
    private static readonly LuaFramework.LuaState s_state = new LuaFramework.LuaState();

    public static AppFacade Instance
    {
        get { return s_instance; }
    }

    public LuaFramework.LuaState GetLuaState()
    {
        return s_state;
    }
}

namespace LuaFramework
{
    public class LuaState
    {
        /// <summary>
        /// The global table named name (held by a registry reference), or null when that global is
        /// not a table. Throws when the game has no Lua state yet.
        /// </summary>
        public LuaTable GetMetaTab(string name)
        {
            if (wLua.L == null)
                throw new InvalidOperationException("the Lua state does not exist yet");
            IntPtr L = wLua.L.L;
            LuaDLL.lua_getglobal(L, name);
            if (!LuaDLL.lua_istable(L, -1))
            {
                LuaDLL.lua_pop(L, 1);
                return null;
            }
            return new LuaTable(LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX));
        }
    }
}
