/*
 * Lets Lua set ECInputCtrl's force-end state and inspect ECInputCtrl objects. Register builds
 * mtECInputCtrl with set_ForceEndState and unbind, plus the proxy mtpECInputCtrl whose __index
 * points to it. SetMtLink reads mtECInputCtrl, so it must run after Register. It creates a table
 * holding name, __gc and __towatch entries, passes it to createcstable with two other tables, and
 * publishes it as the global ECInputCtrl.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;

    public class LuaECInputCtrl
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ForceEndState(IntPtr L)
        {
            bool flag = false;
            // Lua truth rules apply here: only nil and false give false, so 0 or an empty string
            // sets the flag to true. Argument 1 is the value, with no self argument.
            flag = LuaDLL.lua_toboolean(L, 1);
            ECInputCtrl.set_ForceEndState(flag);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            // An argument that is not an ECInputCtrl becomes null through the as cast and raises a
            // Lua error after a traceback.
            ECInputCtrl item = Funcs.GetObj(L, 1) as ECInputCtrl;
            if (item == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
            }
            else
            {
                Dictionary<object, bool> visited = new Dictionary<object, bool>();
                LuaDLL.lua_newtable(L);
                LuaDump.DumpValue(L, item, "ECInputCtrl", 0, visited);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_ForceEndState));
            LuaDLL.lua_setfield(L, -2, "set_ForceEndState");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECInputCtrl");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECInputCtrl");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtECInputCtrl");
            // Unlike the DynamicObj and ECGameSession bindings, mtECInputCtrl gets no parent
            // metatable here.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECInputCtrl");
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
            LuaDLL.lua_setglobal(L, "ECInputCtrl");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
