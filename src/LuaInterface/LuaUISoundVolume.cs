/*
 * Binds UISoundVolume to Lua with no property accessors: only a liveness check, an unbind entry
 * and a debug dump are its own. Register publishes the method table as mtUISoundVolume and a
 * wrapper, mtpUISoundVolume, whose __index is it. SetMtLink then makes missing lookups continue
 * through mtpMonoBehaviour and publishes the UISoundVolume global.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaUISoundVolume
    {
        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, keyed by a Lua userdata's address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            // A receiver that isn't a UISoundVolume raises a Lua error tagged "nullobj call"
            // instead of being dumped.
            UISoundVolume iphoneOrien = (Funcs.GetObj(L, 1) as UISoundVolume); if (iphoneOrien == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }

            Dictionary<object, bool> dict = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L); LuaDump.DumpValue(L, iphoneOrien, "UISoundVolume", 0, dict);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(System.IntPtr L)
        {
            System.IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            UISoundVolume iphoneOrien = null;
            object obj = null;
            // A hit pushes whether the stored object compares equal to null; a miss pushes true,
            // so unbound handles read as nil.
            if ( objs.TryGetValue(ptr.ToInt64(), out obj) )
            {
                iphoneOrien = ((UISoundVolume)obj);
                LuaDLL.lua_pushboolean(L, iphoneOrien == null);
            }
            else
                LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(System.IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Only get_isnil and unbind go in; any other lookup falls through to the parent chain
            // that SetMtLink attaches.
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1); LuaDLL.lua_setglobal(L, "mtUISoundVolume");
            LuaDLL.lua_newtable(L); LuaDLL.lua_pushvalue(L, -2); LuaDLL.lua_setfield(L, -2, "__index"); LuaDLL.lua_setglobal(L, "mtpUISoundVolume");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// 设置Lua中表的Meta表
        /// </summary>
        /// <param name="L"></param>
        public static void SetMtLink(System.IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUISoundVolume");
            // The MonoBehaviour binding must be registered first, or nil is pushed and no parent
            // link is made.
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UISoundVolume");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The three copies from -4 pass mtUISoundVolume, the name/__gc/__towatch table and the
            // empty table to createcstable, in that order.
            LuaDLL.lua_pushvalue(L, -4); LuaDLL.lua_pushvalue(L, -4); LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UISoundVolume");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
