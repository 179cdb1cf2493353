/*
 * Binds a Battery component to Lua through three callbacks stored in the global method table
 * mtBattery: an instance getter for value, a static GetCurBatteryRatio that needs no instance, and
 * get_isnil. SetMtLink gives mtBattery the global mtpMonoBehaviour as its metatable, so keys
 * missing here fall through to that table's __index. Both Register calls must therefore run before
 * this SetMtLink.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace LuaInterface
{
    public class LuaBattery
    {
            public static readonly Dictionary<long,object> objs = LuaStatic.objs;
            
            [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as Battery;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,ret.value);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetCurBatteryRatio(IntPtr L)
        {
            // This is a static call: all stack arguments, including any instance in slot 1, are
            // ignored, and the ratio is pushed as an integer.
            var val = Battery.GetCurBatteryRatio();
            LuaDLL.lua_pushinteger(L, val);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            var self = Funcs.GetObj(L, 1) as Battery;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> cloned = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);  // gen table for dump back to lua
            LuaDump.DumpValue(L, self, "Battery", 0, cloned);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            
            // The userdata address is the key into the shared objs dictionary; a non-userdata
            // argument yields a zero pointer, which is then looked up as key 0.
            IntPtr t1 = LuaDLL.lua_touserdata(L, 1); 
            Battery self=null;
            object t;
            // A missing entry reports nil as true. A found entry is hard-cast, which throws
            // InvalidCastException if it holds a non-Battery object, and is then compared with
            // null.
            if (objs.TryGetValue(t1.ToInt64(), out t))
            {
                self = (Battery)t;
                LuaDLL.lua_pushboolean(L, self==null);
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
            LuaDLL.lua_pushstdcallcfunction(L, get_value);
            LuaDLL.lua_setfield(L, -2, "get_value");

            LuaDLL.lua_pushstdcallcfunction(L, GetCurBatteryRatio);
            LuaDLL.lua_setfield(L, -2, "GetCurBatteryRatio");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtBattery");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpBattery");

            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtBattery");
            // mtpMonoBehaviour must already be registered; setting it as the metatable of
            // mtBattery lets lookups that miss here continue through its __index.
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L,"Battery");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // This is the same createcstable call as for BMSymbol: the arguments are mtBattery,
            // the type table and an empty table, and that empty table then becomes the metatable
            // of the type table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Battery");

            LuaDLL.lua_pop(L, 1);
        }
    }
}
