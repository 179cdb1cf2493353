/*
 * Registers Unity's MeshRenderer with Lua, offering only get_isnil, unbind and a __towatch dump,
 * since no renderer properties are bound here. SetMtLink, run after Register, chains
 * mtMeshRenderer under mtpRenderer so other lookups resolve through the Renderer methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{

    public class LuaMeshRenderer
    {
        /// <summary>
        /// Alias of LuaStatic.objs used by get_isnil.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
// Argument 1 must resolve to a MeshRenderer, otherwise a Lua error with a traceback is raised.
MeshRenderer obj = Funcs.GetObj(L, 1) as MeshRenderer;
if (obj == null)
{
LuaStatic.traceback(L, "nullobj call");
LuaDLL.lua_error(L);
return 1;
}            
                // Each call dumps with a new cache into a freshly pushed table, which is the one
                // value returned.
                Dictionary<object, bool> cache = new Dictionary<object, bool>();
                LuaDLL.lua_newtable(L);
                LuaDump.DumpValue(L, obj, "MeshRenderer", 0, cache);
                return 1;
            
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // A missing objs entry reports true; a found one uses Unity equality, so a destroyed
            // renderer also reports true.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            MeshRenderer obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = (MeshRenderer)o;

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
            // The method table holds only get_isnil and unbind; it is kept as mtMeshRenderer and
            // wrapped as the __index of mtpMeshRenderer.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMeshRenderer");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpMeshRenderer");

            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Requires mtpRenderer to exist already; a nil value would leave mtMeshRenderer
            // without a parent.
            LuaDLL.lua_getglobal(L, "mtMeshRenderer");
            LuaDLL.lua_getglobal(L, "mtpRenderer");
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "MeshRenderer");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Copies the method table, M and T in that order for createcstable, then T becomes the
            // metatable of the global MeshRenderer.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "MeshRenderer");

            LuaDLL.lua_pop(L, 1);
        }
    }
}
