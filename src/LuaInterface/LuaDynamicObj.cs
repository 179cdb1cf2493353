/*
 * Binds DynamicObj objects into Lua. Register must run before SetMtLink. Register builds the
 * method table mtDynamicObj and a proxy table mtpDynamicObj whose __index points at it. SetMtLink
 * then chains mtDynamicObj to mtpMonoBehaviour and publishes the global DynamicObj. get_isnil
 * finds a wrapped object by the address of its userdata block in the shared objs dictionary.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;

    public class LuaDynamicObj
    {
        /// <summary>
        /// Refers to the same dictionary object as LuaStatic.objs, so entries added through
        /// LuaStatic are visible here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            // The as cast turns any object that is not a DynamicObj into null, so a wrong type
            // takes the same error path as a missing one.
            DynamicObj item = Funcs.GetObj(L, 1) as DynamicObj;
            if (item == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
            }
            else
            {
                // The visited map is new on each call, so nothing carries over between watches.
                // The table pushed here is on top when the method returns 1.
                Dictionary<object, bool> visited = new Dictionary<object, bool>();
                LuaDLL.lua_newtable(L);
                LuaDump.DumpValue(L, item, "DynamicObj", 0, visited);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr udata = LuaDLL.lua_touserdata(L, 1);
            object obj2 = null;
            // The key is the userdata block's address, not its contents. An address with no entry
            // counts as nil, and so does an entry that holds null.
            if (objs.TryGetValue(udata.ToInt64(), out obj2))
            {
                DynamicObj obj3 = (DynamicObj) obj2;
                LuaDLL.lua_pushboolean(L, obj3 == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The stack now holds the method table twice, and setglobal pops one copy. The new
            // proxy table gets __index set to the method table, so any object using mtpDynamicObj
            // as its metatable finds these functions.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtDynamicObj");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpDynamicObj");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtDynamicObj");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "DynamicObj");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "DynamicObj");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
