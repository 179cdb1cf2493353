using System;

namespace LuaInterface
{
    /// <summary>
    /// Lookups from the Lua stack to the C# objects that LuaStatic.addGameObject2Lua pushed as
    /// userdata (keyed by the userdata address in LuaStatic.objs).
    /// </summary>
    public static class Funcs
    {
        /// <summary>
        /// The object behind the userdata at the stack index, or null when the value is not a
        /// userdata or no object is bound to it.
        /// </summary>
        public static object GetObj(IntPtr L, int index)
        {
            IntPtr p = LuaDLL.lua_touserdata(L, index);
            if (p == IntPtr.Zero)
                return null;
            object obj;
            if (LuaStatic.objs.TryGetValue(p.ToInt64(), out obj))
                return obj;
            return null;
        }

        /// <summary>
        /// How many userdata are bound to C# objects right now.
        /// </summary>
        public static int GetBindUserDataCount()
        {
            return LuaStatic.objs.Count;
        }
    }
}
