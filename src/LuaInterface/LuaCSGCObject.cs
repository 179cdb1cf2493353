/*
 * Binds CSGCObject to Lua, with only unbind and a __towatch dump. Register publishes the method
 * table as mtCSGCObject and mtpCSGCObject. SetMtLink builds the class table, which needs Register
 * to have run first.
 */
using System;
using System.Collections.Generic;
namespace LuaInterface
{
    public class LuaCSGCObject
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CSGCObject cSGCObject = Funcs.GetObj(L, 1) as CSGCObject;

            // There is no Unity cast, so this plain check fails only for a null argument or a
            // non-CSGCObject one.
            if (cSGCObject == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, cSGCObject, "CSGCObject", 0, visited);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The method table holds only unbind, and it has no get_isnil entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L
                , new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCSGCObject");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpCSGCObject");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCSGCObject");
            // This method table gets no metatable here, unlike the CGLuaEvent bindings that chain
            // to mtpCGLuaEvent.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "CSGCObject");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // createcstable receives the method table, the named table and a fresh table, which
            // becomes the named table's metatable before it is stored as CSGCObject.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "CSGCObject");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
