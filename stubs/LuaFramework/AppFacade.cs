// Stand-in for the LuaFramework AppFacade and its Lua state (used by AutoTestMgr.cs only).
using Shared.Utility;

public class AppFacade
{
    private static readonly AppFacade s_instance = new AppFacade();

    public static AppFacade Instance
    {
        get { return s_instance; }
    }

    public LuaFramework.LuaState GetLuaState()
    {
        throw new System.NotImplementedException("pending: [M]");
    }
}

namespace LuaFramework
{
    public class LuaState
    {
        public LuaTable GetMetaTab(string name)
        {
            throw new System.NotImplementedException("pending: [M]");
        }
    }
}
