/*
 * Exposes SpringPanel to Lua. The instance accessors for target and strength check that argument 1
 * is a SpringPanel and raise a "nullobj call" error when it is not, while current and Begin are
 * static and read their arguments from position 1. Register stores these functions in
 * mtSpringPanel, with a proxy table mtpSpringPanel whose __index points to it. SetMtLink then
 * chains mtSpringPanel to mtpMonoBehaviour and creates the global SpringPanel, so both Register
 * calls must come before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for SpringPanel: method table mtSpringPanel (accessors get_/set_, methods, get_isnil, unbind) and the global "SpringPanel".
    /// </summary>
    public class LuaSpringPanel
    {
        /// <summary>
        /// Alias of the shared LuaStatic.objs dictionary, read by get_isnil.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            SpringPanel obj = Funcs.GetObj(L, 1) as SpringPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Vector3 conversion is delegated to LuaStatic in both directions, so target travels
            // in whatever Lua form those helpers use.
            LuaStatic.WriteVector3ToLua(L, obj.target);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            SpringPanel obj = Funcs.GetObj(L, 1) as SpringPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.target = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_strength(IntPtr L)
        {
            SpringPanel obj = Funcs.GetObj(L, 1) as SpringPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.strength);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_strength(IntPtr L)
        {
            SpringPanel obj = Funcs.GetObj(L, 1) as SpringPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The double from Lua is narrowed to float; a non-number reads as 0.
            obj.strength = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // Static property with no receiver; a null current is returned as nil instead of as a
            // wrapped object.
            if (SpringPanel.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, SpringPanel.current, "SpringPanel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // Argument 1 is the new value itself, not a receiver.
            SpringPanel.current = (SpringPanel)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Begin(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 2);
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            SpringPanel r = SpringPanel.Begin(a1, a2, a3);
            // Optional argument 4 names the Lua class used to wrap the result: Begin(go, pos, 8,
            // "MyPanel") wraps it as "MyPanel", and leaving it out gives "SpringPanel".
            // lua_isstring is also true for numbers, so a number there is used in its string form.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "SpringPanel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            SpringPanel obj = Funcs.GetObj(L, 1) as SpringPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "SpringPanel", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // A found entry reports whether the cast object equals null; an unknown userdata
            // reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (SpringPanel)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_target); LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target); LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_strength); LuaDLL.lua_setfield(L, -2, "get_strength");
            LuaDLL.lua_pushstdcallcfunction(L, set_strength); LuaDLL.lua_setfield(L, -2, "set_strength");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, Begin); LuaDLL.lua_setfield(L, -2, "Begin");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Keeps one copy of the method table for the proxy built next.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtSpringPanel");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpSpringPanel");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtSpringPanel");
            // Missing lookups on mtSpringPanel fall through to the MonoBehaviour binding's proxy
            // table.
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "SpringPanel");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Passes mtSpringPanel, the class table and the new table to createcstable, in that
            // order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The new table becomes the metatable of the class table, which is then published as
            // the global SpringPanel.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "SpringPanel");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
