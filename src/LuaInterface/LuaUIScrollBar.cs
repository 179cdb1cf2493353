/*
 * Exposes UIScrollBar's scrollValue, barSize and ForceUpdate to Lua as static callbacks, each
 * taking its target from stack slot 1 through Funcs.GetObj. Register builds the method table,
 * stores it as global mtUIScrollBar and wraps it as the __index of global mtpUIScrollBar.
 * SetMtLink needs mtUIScrollBar from Register and reads global mtpUISlider, so it runs after both
 * exist. It chains the method table to mtpUISlider so missing keys fall through, then publishes
 * the global UIScrollBar table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    public class LuaUIScrollBar
    {
        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, keyed by a userdata address held as a
        /// long; get_isnil looks objects up here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_scrollValue(System.IntPtr L)
        {
            UIScrollBar retv0 = Funcs.GetObj(L, 1) as UIScrollBar;
            // If slot 1 does not resolve to a UIScrollBar, a traceback is built and lua_error
            // raises a Lua error instead of touching the object.
            if (retv0 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Pushes exactly one number, matching the returned result count of 1.
            LuaDLL.lua_pushnumber(L, retv0.scrollValue);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_scrollValue(System.IntPtr L)
        {
            UIScrollBar v2 = Funcs.GetObj(L, 1) as UIScrollBar;
            if (v2 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Argument 2 is read as a Lua number and narrowed to float, so 0.25 from Lua sets
            // scrollValue to 0.25f.
            v2.scrollValue = (float)LuaDLL.lua_tonumber(L, 2);
            // Setters return 0 because they push nothing back to Lua.
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_barSize(System.IntPtr L)
        {
            UIScrollBar retv0 = Funcs.GetObj(L, 1) as UIScrollBar;
            if (retv0 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushnumber(L, retv0.barSize);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_barSize(System.IntPtr L)
        {
            UIScrollBar v2 = Funcs.GetObj(L, 1) as UIScrollBar;
            if (v2 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            v2.barSize = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int ForceUpdate(System.IntPtr L)
        {
            UIScrollBar v1 = Funcs.GetObj(L, 1) as UIScrollBar;
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            v1.ForceUpdate();
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            UIScrollBar v1 = Funcs.GetObj(L, 1) as UIScrollBar;
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A fresh visit table is made on each call, so marks from an earlier dump never carry
            // over.
            Dictionary<object, bool> visittable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, v1, "UIScrollBar", 0, visittable);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr v0 = LuaDLL.lua_touserdata(L, 1);
            UIScrollBar v1 = null;
            object theobj;
            // The userdata pointer in slot 1 becomes the Int64 key; with no entry the object
            // counts as nil and true is pushed.
            if (objs.TryGetValue(v0.ToInt64(), out theobj))
            {
                v1 = (UIScrollBar)theobj;
                LuaDLL.lua_pushboolean(L, v1 == null);
            }
            else
                LuaDLL.lua_pushboolean(L, true);

            return 1;
        }

        public static void Register(System.IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Each push/setfield pair adds one named function to the new table while keeping the
            // table at index -2.
            LuaDLL.lua_pushstdcallcfunction(L, get_scrollValue);
            LuaDLL.lua_setfield(L, -2, "get_scrollValue");
            LuaDLL.lua_pushstdcallcfunction(L, set_scrollValue);
            LuaDLL.lua_setfield(L, -2, "set_scrollValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_barSize);
            LuaDLL.lua_setfield(L, -2, "get_barSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_barSize);
            LuaDLL.lua_setfield(L, -2, "set_barSize");
            LuaDLL.lua_pushstdcallcfunction(L, ForceUpdate);
            LuaDLL.lua_setfield(L, -2, "ForceUpdate");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The table is duplicated because lua_setglobal pops it, and the copy is still needed
            // as the __index value below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIScrollBar");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIScrollBar");
            // Pops the remaining method table so Register leaves the stack as it found it.
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(System.IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIScrollBar");
            LuaDLL.lua_getglobal(L, "mtpUISlider");
            // Makes mtpUISlider the metatable of mtUIScrollBar, so lookups missing here continue
            // through the UISlider method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIScrollBar");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Stack is mt, meta, cls, createcstable; each pushvalue at -4 copies the next of mt,
            // meta and cls, so createcstable gets them in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // After the call the top is cls, so cls becomes the metatable of the
            // name/__gc/__towatch table, which setglobal then stores as UIScrollBar.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIScrollBar");
            // Removes mtUIScrollBar, the last value left on the stack.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
