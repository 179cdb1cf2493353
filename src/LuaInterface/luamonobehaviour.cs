/*
 * Registers Unity's MonoBehaviour with Lua, exposing only get_isnil, unbind and a __towatch dump.
 * Register publishes mtMonoBehaviour and the proxy mtpMonoBehaviour, which the Motor binding's
 * SetMtLink uses as its parent, so this Register must run before it. This type's own SetMtLink
 * chains to mtpBehaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{

    public class LuaMonoBehaviour
    {
        /// <summary>
        /// Alias of LuaStatic.objs used by get_isnil.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
// Argument 1 must resolve to a MonoBehaviour, otherwise a Lua error with a traceback is raised.
MonoBehaviour obj = Funcs.GetObj(L, 1) as MonoBehaviour;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            
                // Each call gets a fresh cache and a new result table.
                Dictionary<object, bool> cache = new Dictionary<object, bool>();
                LuaDLL.lua_newtable(L);
                LuaDump.DumpValue(L, obj, "MonoBehaviour", 0, cache);
                return 1;
            
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Unknown addresses report true; known ones use Unity equality, so destroyed
            // behaviours also report true.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            MonoBehaviour obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = (MonoBehaviour)o;

                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Builds the small method table, stores it as mtMonoBehaviour and wraps it in
            // mtpMonoBehaviour via __index before popping it.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMonoBehaviour");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpMonoBehaviour");

            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Fails to link if mtpBehaviour has not been created yet, since setmetatable would
            // then receive nil.
            LuaDLL.lua_getglobal(L, "mtMonoBehaviour");
            LuaDLL.lua_getglobal(L, "mtpBehaviour");
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "MonoBehaviour");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The three pushvalue(-4) calls pass the method table, M and T to createcstable; T
            // then becomes the metatable of the global MonoBehaviour.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "MonoBehaviour");

            LuaDLL.lua_pop(L, 1);
        }
    }
}
