/*
 * Exposes SpringPosition to Lua in the same shape as the other component bindings. Instance
 * accessors resolve argument 1 to a SpringPosition and raise a "nullobj call" error when they
 * cannot, while current and Begin are static. The onFinished accessors convert between the C#
 * List<EventDelegate> and a 1-based Lua array one element at a time. Register builds
 * mtSpringPosition and its proxy mtpSpringPosition; SetMtLink, which needs both Register calls
 * done, links it under mtpMonoBehaviour and publishes the global SpringPosition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for SpringPosition: method table mtSpringPosition (accessors get_/set_, methods, get_isnil, unbind) and the global "SpringPosition".
    /// </summary>
    public class LuaSpringPosition
    {
        /// <summary>
        /// Reference to the one LuaStatic.objs dictionary that every binding class shares.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.target);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Conversion of the Lua value at argument 2 is left to LuaStatic.ReadVector3FromLua.
            obj.target = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_strength(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.strength);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_strength(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.strength = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldSpace(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.worldSpace);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_worldSpace(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Only nil and false give false, so a missing argument 2 turns worldSpace off.
            obj.worldSpace = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ignoreTimeScale(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.ignoreTimeScale);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ignoreTimeScale(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same truthiness rule: any value other than nil or false, including 0, sets true.
            obj.ignoreTimeScale = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_updateScrollView(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.updateScrollView);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_updateScrollView(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.updateScrollView = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onFinished(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A table is returned in every case; a null onFinished yields an empty table rather
            // than nil.
            LuaDLL.lua_newtable(L);
            // n advances for every element, null or not, so positions are kept: the list {a, null,
            // b} gives t[1]=a and t[3]=b with no t[2], because rawseti with nil stores nothing.
            if (obj.onFinished != null) { int n = 0; foreach (var e in obj.onFinished) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "EventDelegate"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onFinished(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            List<EventDelegate> v = null;
            // A non-table argument 2, such as nil, leaves v null and clears onFinished. A table is
            // read from index 1 up to the length lua_objlen reports, with each rawgeti paired with
            // a pop so the stack stays level; {d1, d2} gives n = 2 and the list [d1, d2].
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<EventDelegate>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((EventDelegate)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.onFinished = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // Static member with no receiver argument; null is returned as nil.
            if (SpringPosition.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, SpringPosition.current, "SpringPosition");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // The value at argument 1 becomes the static current.
            SpringPosition.current = (SpringPosition)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Begin(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 2);
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            SpringPosition r = SpringPosition.Begin(a1, a2, a3);
            // When argument 4 is string-convertible it overrides the Lua class name used to wrap
            // the result; otherwise "SpringPosition" is used.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "SpringPosition");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            SpringPosition obj = Funcs.GetObj(L, 1) as SpringPosition;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dictionary on each call, so dump state does not persist between calls.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "SpringPosition", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An entry found in objs is compared with null after the cast; a userdata with no
            // entry counts as nil.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (SpringPosition)o == null);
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
            LuaDLL.lua_pushstdcallcfunction(L, get_worldSpace); LuaDLL.lua_setfield(L, -2, "get_worldSpace");
            LuaDLL.lua_pushstdcallcfunction(L, set_worldSpace); LuaDLL.lua_setfield(L, -2, "set_worldSpace");
            LuaDLL.lua_pushstdcallcfunction(L, get_ignoreTimeScale); LuaDLL.lua_setfield(L, -2, "get_ignoreTimeScale");
            LuaDLL.lua_pushstdcallcfunction(L, set_ignoreTimeScale); LuaDLL.lua_setfield(L, -2, "set_ignoreTimeScale");
            LuaDLL.lua_pushstdcallcfunction(L, get_updateScrollView); LuaDLL.lua_setfield(L, -2, "get_updateScrollView");
            LuaDLL.lua_pushstdcallcfunction(L, set_updateScrollView); LuaDLL.lua_setfield(L, -2, "set_updateScrollView");
            LuaDLL.lua_pushstdcallcfunction(L, get_onFinished); LuaDLL.lua_setfield(L, -2, "get_onFinished");
            LuaDLL.lua_pushstdcallcfunction(L, set_onFinished); LuaDLL.lua_setfield(L, -2, "set_onFinished");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, Begin); LuaDLL.lua_setfield(L, -2, "Begin");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates the table so one copy becomes the global mtSpringPosition and the other
            // backs the proxy's __index.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtSpringPosition");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpSpringPosition");
            // Drops the method table to restore the stack.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtSpringPosition");
            // Lookups not found in mtSpringPosition fall back to the MonoBehaviour binding through
            // this metatable.
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "SpringPosition");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Three pushvalue(-4) calls copy mtSpringPosition, the class table and the new table,
            // in that order, as createcstable's arguments.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the new table into the class table's metatable, leaving the class table on top
            // for setglobal.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "SpringPosition");
            // Removes mtSpringPosition, the last value this method left on the stack.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
