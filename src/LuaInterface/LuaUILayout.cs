/*
 * Exposes UILayout to Lua as static callbacks that take the component as Lua argument 1 and raise
 * a traceback plus lua_error when it does not resolve. Register runs first, publishing the method
 * table as mtUILayout and a proxy mtpUILayout whose __index points at it. SetMtLink then chains
 * mtUILayout to mtpUIWidgetContainer and publishes the global UILayout, so that proxy and
 * createcstable must already exist when it runs.
 */
using LuaInterface;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    public class LuaUILayout
    {
        public LuaUILayout() { }

        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, keyed by userdata address; get_isnil reads
        /// it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_repositionNow(IntPtr L)
        {
            UILayout centerOnChild = Funcs.GetObj(L, 1) as UILayout;
            if (centerOnChild == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Lua truth rules apply: only nil, false or a missing argument give false, so passing
            // 0 still sets the flag.
            centerOnChild.repositionNow = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int Reposition(IntPtr L)
        {
            UILayout centerOnChild = Funcs.GetObj(L, 1) as UILayout;
            if (centerOnChild == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            centerOnChild.Reposition();
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UILayout centerOnChild = Funcs.GetObj(L, 1) as UILayout;
            if (centerOnChild == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            Dictionary<object, bool> dicWatched = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, centerOnChild, "UILayout", 0, dicWatched);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr id = LuaDLL.lua_touserdata(L, 1);
            UILayout retv = null;
            object oRetv = null;
            // An address not found in objs counts as nil. A found entry is cast directly, so an
            // entry of another type throws InvalidCastException instead of answering.
            if (objs.TryGetValue(id.ToInt64(), out oRetv))
            {
                retv = (UILayout)oRetv;
                LuaDLL.lua_pushboolean(L, retv == null);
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
            LuaDLL.lua_pushstdcallcfunction(L, set_repositionNow);
            LuaDLL.lua_setfield(L, -2, "set_repositionNow");
            LuaDLL.lua_pushstdcallcfunction(L, Reposition);
            LuaDLL.lua_setfield(L, -2, "Reposition");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The copy is consumed by setglobal, which leaves the method table on the stack for
            // the proxy's __index; the final pop returns the stack to its state on entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUILayout");
 
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUILayout");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUILayout");
            LuaDLL.lua_getglobal(L, "mtpUIWidgetContainer");
            // Names missing from mtUILayout fall through to mtpUIWidgetContainer's __index; if
            // that global is still nil, the metatable is cleared instead.
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UILayout");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // With [methods, class, meta, createcstable] on the stack, each -4 copy reaches the
            // next table, so createcstable(methods, class, meta) runs; meta then becomes the class
            // table's metatable.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_setglobal(L, "UILayout");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
