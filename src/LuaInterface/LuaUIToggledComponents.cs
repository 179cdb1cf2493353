/*
 * Exposes UIToggledComponents to Lua through accessors for its activate and deactivate lists of
 * MonoBehaviour, the Toggle method, get_isnil and unbind. Register publishes these as
 * mtUIToggledComponents with a proxy mtpUIToggledComponents. SetMtLink chains the method table to
 * mtpMonoBehaviour and builds the "UIToggledComponents" global via createcstable, using the same
 * stack layout as the other bindings. The lists cross into Lua as 1-based arrays and are replaced
 * as a whole when set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIToggledComponents: method table mtUIToggledComponents (accessors get_/set_, methods, get_isnil, unbind) and the global "UIToggledComponents".
    /// </summary>
    public class LuaUIToggledComponents
    {
        /// <summary>
        /// Same dictionary as LuaStatic.objs, keyed by a userdata address; read by get_isnil.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_activate(IntPtr L)
        {
            // A missing self, or one of another type, becomes null and raises the error below.
            UIToggledComponents obj = Funcs.GetObj(L, 1) as UIToggledComponents;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Each component is wrapped under its runtime class name from GetType().Name rather
            // than "MonoBehaviour"; null or destroyed entries leave a nil hole at their index.
            if (obj.activate != null) { int n = 0; foreach (var e in obj.activate) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, e.GetType().Name); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_activate(IntPtr L)
        {
            UIToggledComponents obj = Funcs.GetObj(L, 1) as UIToggledComponents;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Stays null unless slot 2 is a table, so a non-table clears activate.
            List<MonoBehaviour> v = null;
            // Reads keys 1..lua_objlen and casts each to MonoBehaviour, so an element of another
            // type throws InvalidCastException.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<MonoBehaviour>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((MonoBehaviour)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.activate = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_deactivate(IntPtr L)
        {
            UIToggledComponents obj = Funcs.GetObj(L, 1) as UIToggledComponents;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Uses the same runtime-type wrapping and nil holes as get_activate.
            if (obj.deactivate != null) { int n = 0; foreach (var e in obj.deactivate) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, e.GetType().Name); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_deactivate(IntPtr L)
        {
            UIToggledComponents obj = Funcs.GetObj(L, 1) as UIToggledComponents;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same rules as set_activate: a non-table clears deactivate, and a new list replaces
            // the old one.
            List<MonoBehaviour> v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<MonoBehaviour>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((MonoBehaviour)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.deactivate = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Toggle(IntPtr L)
        {
            UIToggledComponents obj = Funcs.GetObj(L, 1) as UIToggledComponents;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Toggle takes no arguments and pushes nothing.
            obj.Toggle();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIToggledComponents obj = Funcs.GetObj(L, 1) as UIToggledComponents;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new map per call keeps each dump's visited set separate.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIToggledComponents", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The cast to UIToggledComponents makes == use Unity's override, so a destroyed
            // component or an address missing from objs reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIToggledComponents)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Method table; each callback is stored under its Lua name.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_activate); LuaDLL.lua_setfield(L, -2, "get_activate");
            LuaDLL.lua_pushstdcallcfunction(L, set_activate); LuaDLL.lua_setfield(L, -2, "set_activate");
            LuaDLL.lua_pushstdcallcfunction(L, get_deactivate); LuaDLL.lua_setfield(L, -2, "get_deactivate");
            LuaDLL.lua_pushstdcallcfunction(L, set_deactivate); LuaDLL.lua_setfield(L, -2, "set_deactivate");
            LuaDLL.lua_pushstdcallcfunction(L, Toggle); LuaDLL.lua_setfield(L, -2, "Toggle");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal consumes this copy, keeping the method table for the proxy, whose only
            // field is __index.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIToggledComponents");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIToggledComponents");
            // Pops the method table, leaving the stack as it was.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Needs Register to have run for this class and for MonoBehaviour, because both tables
            // are read from globals.
            LuaDLL.lua_getglobal(L, "mtUIToggledComponents");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Missing names on mtUIToggledComponents fall back to the MonoBehaviour method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIToggledComponents");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // These three pushes copy the method table, the name table and the new table as the
            // arguments for createcstable.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The table passed third becomes the metatable of the name table, which the next line
            // publishes as the global.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIToggledComponents");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
