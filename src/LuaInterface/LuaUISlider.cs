/*
 * Exposes a UISlider's sliderValue and inverted to Lua through static callbacks; each callback
 * takes the component from stack slot 1, and each setter also takes the new value from slot 2.
 * Each callback returns the number of Lua values it pushed. Register must run first: it builds the
 * method table and publishes it as mtUISlider, plus mtpUISlider, whose __index is that table.
 * SetMtLink then chains mtUISlider to mtpUIProgressBar, so keys missing here are looked up there,
 * and publishes the UISlider global.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaUISlider
    {
        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, keyed by a Lua userdata's 64-bit
        /// address; get_isnil reads it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sliderValue(System.IntPtr L)
        {
            // Slot 1 must resolve to a UISlider; if it doesn't, a traceback tagged "nullobj call"
            // is raised as a Lua error instead of dereferencing null.
            UISlider iphoneOrien = (Funcs.GetObj(L, 1) as UISlider); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // The float is widened to a Lua number, so a stored 0.1f reads back in Lua as
            // 0.10000000149011612 rather than 0.1.
            LuaDLL.lua_pushnumber(L, (float)(iphoneOrien.sliderValue));
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sliderValue(System.IntPtr L)
        {
            UISlider iphoneOrien = (Funcs.GetObj(L, 1) as UISlider); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // The Lua number is narrowed to float, and lua_tonumber turns a non-numeric argument
            // into 0. The setter returns 0 because it pushes no results.
            iphoneOrien.sliderValue = (float)(LuaDLL.lua_tonumber(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_inverted(System.IntPtr L)
        {
            UISlider iphoneOrien = (Funcs.GetObj(L, 1) as UISlider); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            LuaDLL.lua_pushboolean(L, (iphoneOrien.inverted));
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_inverted(System.IntPtr L)
        {
            UISlider iphoneOrien = (Funcs.GetObj(L, 1) as UISlider); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // Lua truthiness applies: only nil and false clear the flag, so passing the number 0
            // sets inverted to true.
            iphoneOrien.inverted = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            UISlider iphoneOrien = (Funcs.GetObj(L, 1) as UISlider); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            // A fresh dictionary on every call, so nothing DumpValue records carries over between
            // watches.
            Dictionary<object, bool> dict = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L); LuaDump.DumpValue(L, iphoneOrien, "UISlider", 0, dict);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(System.IntPtr L)
        {
            System.IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            UISlider iphoneOrien = null;
            object obj = null;
            // On a hit, this pushes whether the stored object compares equal to null; on a miss,
            // it pushes true, so an unbound handle reads as nil.
            if ( objs.TryGetValue(ptr.ToInt64(), out obj) )
            {
                iphoneOrien = ((UISlider)obj);
                LuaDLL.lua_pushboolean(L, iphoneOrien == null);
            }
            else
                LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(System.IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_sliderValue); LuaDLL.lua_setfield(L, -2, "get_sliderValue");
            LuaDLL.lua_pushstdcallcfunction(L, set_sliderValue); LuaDLL.lua_setfield(L, -2, "set_sliderValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_inverted); LuaDLL.lua_setfield(L, -2, "get_inverted");
            LuaDLL.lua_pushstdcallcfunction(L, set_inverted); LuaDLL.lua_setfield(L, -2, "set_inverted");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy lets setglobal pop one reference into mtUISlider while the method table
            // stays on the stack for the next step.
            LuaDLL.lua_pushvalue(L, -1); LuaDLL.lua_setglobal(L, "mtUISlider");
            // mtpUISlider is a new table whose __index is the method table; a subclass's SetMtLink
            // installs it as a metatable to inherit these entries.
            LuaDLL.lua_newtable(L); LuaDLL.lua_pushvalue(L, -2); LuaDLL.lua_setfield(L, -2, "__index"); LuaDLL.lua_setglobal(L, "mtpUISlider");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// 设置Lua中表的Meta表
        /// </summary>
        /// <param name="L"></param>
        public static void SetMtLink(System.IntPtr L)
        {
            // The Register calls for UISlider and UIProgressBar must already have run, or
            // lua_getglobal pushes nil and lua_setmetatable removes the parent link instead.
            LuaDLL.lua_getglobal(L, "mtUISlider");
            LuaDLL.lua_getglobal(L, "mtpUIProgressBar");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UISlider");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each push of -4 reaches one table further up as the stack grows, so createcstable
            // gets mtUISlider, the name/__gc/__towatch table and the empty table, in that order.
            LuaDLL.lua_pushvalue(L, -4); LuaDLL.lua_pushvalue(L, -4); LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // This pops the empty table and makes it the metatable of the name table, which the
            // next line publishes as UISlider.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UISlider");
            // Pops mtUISlider, leaving the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
