// Stand-in for the LuaFramework / ToLua helper types that AutoTestMgr.cs uses (LuaASingleton<T>,
// LuaTable, LuaFunction): only the members AutoTestMgr calls.
using UnityEngine;

namespace Shared.Utility
{
    /// <summary>
    /// Base of MonoBehaviour singletons.
    /// </summary>
    public class LuaASingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
    }

    public class LuaTable
    {
        public object GetLuaFunction(string name)
        {
            throw new System.NotImplementedException("pending: [M]");
        }
    }

    public class LuaFunction
    {
        public void Call()
        {
            throw new System.NotImplementedException("pending: [M]");
        }
    }
}
