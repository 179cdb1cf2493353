/*
 * Exposes a UIButtonMessage component to Lua: its target GameObject, a function name string, a
 * trigger enum carried as an integer and an includeChildren flag. Every callback takes the
 * component from stack slot 1 and raises a Lua error with a traceback when it is missing. Register
 * must run before SetMtLink, which reads mtUIButtonMessage and mtpMonoBehaviour, links them and
 * publishes the global UIButtonMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIButtonMessage: method table mtUIButtonMessage (accessors get_/set_, methods, get_isnil, unbind) and the global "UIButtonMessage".
    /// </summary>
    public class LuaUIButtonMessage
    {
        /// <summary>
        /// Shared with LuaStatic.objs rather than copied.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            UIButtonMessage obj = Funcs.GetObj(L, 1) as UIButtonMessage;
            // Nil, or a value that is not a UIButtonMessage, in slot 1 gives a traceback and a Lua
            // error, and nothing is read.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null target gives Lua nil; a present one is wrapped under the "GameObject" type
            // name.
            if (obj.target == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.target, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            UIButtonMessage obj = Funcs.GetObj(L, 1) as UIButtonMessage;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The cast throws InvalidCastException when slot 2 holds an object that is not a
            // GameObject.
            obj.target = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_functionName(IntPtr L)
        {
            UIButtonMessage obj = Funcs.GetObj(L, 1) as UIButtonMessage;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.functionName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_functionName(IntPtr L)
        {
            UIButtonMessage obj = Funcs.GetObj(L, 1) as UIButtonMessage;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A Lua number in slot 2 is converted by lua_tostring to its string form before being
            // stored.
            obj.functionName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_trigger(IntPtr L)
        {
            UIButtonMessage obj = Funcs.GetObj(L, 1) as UIButtonMessage;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Trigger enum is exposed as its underlying integer.
            LuaDLL.lua_pushinteger(L, (int)obj.trigger);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_trigger(IntPtr L)
        {
            UIButtonMessage obj = Funcs.GetObj(L, 1) as UIButtonMessage;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast without checking that it names a member, so 99 is stored as
            // Trigger 99 even if no member has that value.
            obj.trigger = (UIButtonMessage.Trigger)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_includeChildren(IntPtr L)
        {
            UIButtonMessage obj = Funcs.GetObj(L, 1) as UIButtonMessage;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.includeChildren);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_includeChildren(IntPtr L)
        {
            UIButtonMessage obj = Funcs.GetObj(L, 1) as UIButtonMessage;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies: only nil and false clear includeChildren, so 0 sets it to
            // true.
            obj.includeChildren = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIButtonMessage obj = Funcs.GetObj(L, 1) as UIButtonMessage;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The table is returned as the single result of the watch, and dumped starts empty on
            // each call.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIButtonMessage", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // True when the userdata has no objs entry or the entry equals null; an entry of
            // another type makes the cast throw.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIButtonMessage)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Each setfield at -2 pops the function just pushed into this table, so the table
            // stays on top throughout.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_target); LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target); LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_functionName); LuaDLL.lua_setfield(L, -2, "get_functionName");
            LuaDLL.lua_pushstdcallcfunction(L, set_functionName); LuaDLL.lua_setfield(L, -2, "set_functionName");
            LuaDLL.lua_pushstdcallcfunction(L, get_trigger); LuaDLL.lua_setfield(L, -2, "get_trigger");
            LuaDLL.lua_pushstdcallcfunction(L, set_trigger); LuaDLL.lua_setfield(L, -2, "set_trigger");
            LuaDLL.lua_pushstdcallcfunction(L, get_includeChildren); LuaDLL.lua_setfield(L, -2, "get_includeChildren");
            LuaDLL.lua_pushstdcallcfunction(L, set_includeChildren); LuaDLL.lua_setfield(L, -2, "set_includeChildren");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy lets the table be both the mtUIButtonMessage global and the __index of the
            // proxy published as mtpUIButtonMessage.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIButtonMessage");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIButtonMessage");
            // Drops the last copy, restoring the stack.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIButtonMessage");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Chains the method table under mtpMonoBehaviour, so keys not found here are looked up
            // there.
            LuaDLL.lua_setmetatable(L, -2);
            // This table carries name, __gc and __towatch, and it ends up as the global
            // UIButtonMessage.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIButtonMessage");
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
            // Calls createcstable with the method table, the name table and an empty table,
            // requesting no results.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The table passed as createcstable's third argument is popped and becomes the
            // metatable of the name table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIButtonMessage");
            // Pops the method table fetched at the start.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
