/*
 * Binds the UIOrthoCamera component to Lua. Register builds a method table holding get_isnil and
 * unbind, publishes it as mtUIOrthoCamera, and wraps it as the __index of mtpUIOrthoCamera.
 * SetMtLink runs later, because it reads mtUIOrthoCamera and mtpMonoBehaviour, and links lookups
 * to MonoBehaviour. It also builds the UIOrthoCamera global. Objects are found in the shared objs
 * map, keyed by userdata address.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

namespace LuaInterface {
    public class LuaUIOrthoCamera {
        /// <summary>
        /// Use LuaStatic
        /// </summary>
        public readonly static Dictionary<long, System.Object> objs = LuaStatic.objs;
        #region register

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch (IntPtr L) {

            UIOrthoCamera iobj = Funcs.GetObj(L, 1) as UIOrthoCamera;
            // The cast makes Unity's overloaded equality apply, so a destroyed component also
            // counts as null, not just a missing reference.
            if (((UnityEngine.Object)iobj) == null) {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            Dictionary<object, bool> stackdic = new Dictionary<object, bool>();
            // This table stays on the stack as the single return value.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, iobj, "UIOrthoCamera", 0, stackdic);

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil (IntPtr L) {
            IntPtr pframe = LuaDLL.lua_touserdata(L, 1);
            UIOrthoCamera obj = null;

            System.Object obox = null;
            // Both an address missing from objs and a destroyed component report true.
            if (objs.TryGetValue(pframe.ToInt64(), out obox)) {
                obj = (UIOrthoCamera)obox;
                LuaDLL.lua_pushboolean(L, ((UnityEngine.Object)obj) == null);
            } else {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register (IntPtr L) {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy goes to the global, and the original stays on the stack for the __index
            // table below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIOrthoCamera");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIOrthoCamera");
            // Pops the method table, leaving the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink (IntPtr L) {
            LuaDLL.lua_getglobal(L, "mtUIOrthoCamera");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Method lookups that miss fall through to MonoBehaviour's proxy table.
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstring(L, "UIOrthoCamera");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // As the stack grows, each -4 reaches one slot higher, so the three pushes pass
            // mtUIOrthoCamera, the metadata table and the new table in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);

            // Once the call has popped its function and arguments, the metadata table becomes the
            // metatable of the new table, which is then stored as the UIOrthoCamera global.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIOrthoCamera");
            LuaDLL.lua_pop(L, 1);
        }
        #endregion
    }
}
