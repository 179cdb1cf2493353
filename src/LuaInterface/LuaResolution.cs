/*
 * Exposes the height, width and refreshRate fields of the UnityEngine.Resolution struct to Lua.
 * Register must run before SetMtLink: it publishes the accessor table as global mtResolution and
 * an __index wrapper as mtpResolution. SetMtLink reads mtResolution back, chains it to
 * mtpValueType and builds the global Resolution table through the Lua function createcstable. Each
 * accessor finds its struct with Funcs.GetObj on argument 1, and each setter writes its changed
 * copy into the shared objs map.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface {
    public  class LuaResolution {

    
        public LuaResolution() {
        }
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, keyed by the address of a Lua userdata; the
        /// setters replace entries here.
        /// </summary>
        public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_height(IntPtr L) {
            // Pushes the height of the value in argument 1 and returns 1, the number of Lua
            // results.
            UnityEngine.Resolution val32 = (UnityEngine.Resolution)Funcs.GetObj(L, 1);
            LuaDLL.lua_pushinteger(L, val32.height);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_height(IntPtr L) {
            // Resolution is a struct, so the cast unboxes a copy, and changing val21 alone would
            // leave the stored value as it was.
            UnityEngine.Resolution val21 = (UnityEngine.Resolution)Funcs.GetObj(L, 1);
            val21.height = LuaDLL.lua_tointeger(L, 2);
            // The userdata pointer of argument 1 is the key the value is stored under, so writing
            // the copy back makes the new height visible to later calls; returns 0 because nothing
            // is pushed.
            IntPtr ud6 = LuaDLL.lua_touserdata(L, 1);
            objs[ud6.ToInt64()] = val21;
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_width(IntPtr L) {
            UnityEngine.Resolution val13 = (UnityEngine.Resolution)Funcs.GetObj(L, 1);
            LuaDLL.lua_pushinteger(L, val13.width);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_width(IntPtr L) {
            UnityEngine.Resolution val22 = (UnityEngine.Resolution)Funcs.GetObj(L, 1);
            val22.width = LuaDLL.lua_tointeger(L, 2);
            IntPtr ud7 = LuaDLL.lua_touserdata(L, 1);
            objs[ud7.ToInt64()] = val22;
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_refreshRate(IntPtr L) {
            UnityEngine.Resolution val14 = (UnityEngine.Resolution)Funcs.GetObj(L, 1);
            LuaDLL.lua_pushinteger(L, val14.refreshRate);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_refreshRate(IntPtr L) {
            UnityEngine.Resolution val23 = (UnityEngine.Resolution)Funcs.GetObj(L, 1);
            val23.refreshRate = LuaDLL.lua_tointeger(L, 2);
            IntPtr ud8 = LuaDLL.lua_touserdata(L, 1);
            objs[ud8.ToInt64()] = val23;
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L) {
            UnityEngine.Resolution obj = (UnityEngine.Resolution)Funcs.GetObj(L, 1);
            // A fresh map for each call, passed to LuaDump.DumpValue with the table pushed next;
            // that table is the one value returned.
            Dictionary<object, Boolean> _initedTabs = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Resolution", 0, _initedTabs);
            return 1;
        }

        public static void Register(IntPtr L) {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_height);
            LuaDLL.lua_setfield(L, -2, "get_height");
            LuaDLL.lua_pushstdcallcfunction(L, set_height);
            LuaDLL.lua_setfield(L, -2, "set_height");
            LuaDLL.lua_pushstdcallcfunction(L, get_width);
            LuaDLL.lua_setfield(L, -2, "get_width");
            LuaDLL.lua_pushstdcallcfunction(L, set_width);
            LuaDLL.lua_setfield(L, -2, "set_width");
            LuaDLL.lua_pushstdcallcfunction(L, get_refreshRate);
            LuaDLL.lua_setfield(L, -2, "get_refreshRate");
            LuaDLL.lua_pushstdcallcfunction(L, set_refreshRate);
            LuaDLL.lua_setfield(L, -2, "set_refreshRate");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicated because lua_setglobal pops the method table, which is still needed as the
            // __index value below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtResolution");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpResolution");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L) {
            LuaDLL.lua_getglobal(L, "mtResolution");
            // With mtpValueType as its metatable, mtResolution can pass lookups of missing names
            // through to mtpValueType's __index.
            LuaDLL.lua_getglobal(L, "mtpValueType");
            LuaDLL.lua_setmetatable(L, -2);
            // Table that ends up as the global Resolution, holding name, __gc and __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Resolution");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // The stack is now mtResolution, the named table, a new table and createcstable, so
            // the three pushvalue(-4) calls copy those first three in order and the call is
            // createcstable(mtResolution, named table, new table).
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Once the call succeeds, this pops the new table and makes it the metatable of the
            // named table; the final pop removes mtResolution.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Resolution");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
