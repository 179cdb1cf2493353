/*
 * Exposes the static UIDragDropRoot.root Transform to Lua through a getter and a setter, along
 * with a nil test and a debug dump. Register must run first: it fills a method table, publishes it
 * as the global mtUIDragDropRoot, and publishes mtpUIDragDropRoot, a table whose __index is that
 * method table. SetMtLink then reads mtUIDragDropRoot back and gives it mtpMonoBehaviour as its
 * metatable. It then installs the global UIDragDropRoot: a table holding the name, __gc and
 * __towatch entries, whose metatable is a fresh table passed to the Lua function createcstable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIDragDropRoot: method table mtUIDragDropRoot (accessors get_/set_, methods, get_isnil, unbind) and the global "UIDragDropRoot".
    /// </summary>
    public class LuaUIDragDropRoot
    {
        /// <summary>
        /// Alias of LuaStatic.objs, the same dictionary instance, keyed by Lua userdata addresses
        /// widened to long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_root(IntPtr L)
        {
            // No instance argument is read because root is static; a missing or destroyed
            // Transform compares equal to null under UnityEngine.Object's ==, so Lua receives nil.
            if (UIDragDropRoot.root == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UIDragDropRoot.root, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_root(IntPtr L)
        {
            // The value is read from slot 1 rather than 2, since no instance comes before it; an
            // object that is not a Transform makes the direct cast throw.
            UIDragDropRoot.root = (Transform)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIDragDropRoot obj = Funcs.GetObj(L, 1) as UIDragDropRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIDragDropRoot", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An address absent from objs reports true; a present entry is tested through a
            // UIDragDropRoot-typed reference, so that type's == operator decides.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIDragDropRoot)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_root); LuaDLL.lua_setfield(L, -2, "get_root");
            LuaDLL.lua_pushstdcallcfunction(L, set_root); LuaDLL.lua_setfield(L, -2, "set_root");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIDragDropRoot");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIDragDropRoot");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIDragDropRoot");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIDragDropRoot");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIDragDropRoot");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
