/*
 * Gives Lua get_ and set_ access to tweenTarget, hover, pressed and duration on a
 * UIButtonRotation. The object comes in as argument 1 and a setter's value as argument 2. Each of
 * these functions raises a Lua error, without touching a field, when argument 1 does not resolve
 * to a UIButtonRotation. Register puts them, get_isnil and unbind into mtUIButtonRotation and also
 * stores a proxy mtpUIButtonRotation whose __index points at it. SetMtLink then links
 * mtUIButtonRotation under mtpMonoBehaviour and publishes the global UIButtonRotation, so it can
 * only run once those globals exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIButtonRotation: method table mtUIButtonRotation (accessors get_/set_, methods, get_isnil, unbind) and the global "UIButtonRotation".
    /// </summary>
    public class LuaUIButtonRotation
    {
        /// <summary>
        /// Points at the shared LuaStatic.objs dictionary rather than a copy, so entries registered
        /// or removed elsewhere are visible to get_isnil at once.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_tweenTarget(IntPtr L)
        {
            UIButtonRotation obj = Funcs.GetObj(L, 1) as UIButtonRotation;
            // A nil, an unknown value or an object of another type all come out of the as cast as
            // null; LuaStatic.traceback then gets "nullobj call" and lua_error raises it in Lua.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Reference-typed target: null is pushed as nil, anything else is wrapped tagged
            // "Transform".
            if (obj.tweenTarget == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.tweenTarget, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_tweenTarget(IntPtr L)
        {
            UIButtonRotation obj = Funcs.GetObj(L, 1) as UIButtonRotation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null from GetObj clears tweenTarget; a non-Transform object makes the hard cast
            // throw InvalidCastException before the field changes.
            obj.tweenTarget = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hover(IntPtr L)
        {
            UIButtonRotation obj = Funcs.GetObj(L, 1) as UIButtonRotation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.hover);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hover(IntPtr L)
        {
            UIButtonRotation obj = Funcs.GetObj(L, 1) as UIButtonRotation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // hover and pressed are both read from argument 2 with LuaStatic.ReadVector3FromLua
            // and written back with WriteVector3ToLua.
            obj.hover = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pressed(IntPtr L)
        {
            UIButtonRotation obj = Funcs.GetObj(L, 1) as UIButtonRotation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.pressed);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pressed(IntPtr L)
        {
            UIButtonRotation obj = Funcs.GetObj(L, 1) as UIButtonRotation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.pressed = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_duration(IntPtr L)
        {
            UIButtonRotation obj = Funcs.GetObj(L, 1) as UIButtonRotation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.duration);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_duration(IntPtr L)
        {
            UIButtonRotation obj = Funcs.GetObj(L, 1) as UIButtonRotation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The number is narrowed from double to float; a non-numeric argument becomes 0
            // through lua_tonumber, so such a call sets a duration of 0.
            obj.duration = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIButtonRotation obj = Funcs.GetObj(L, 1) as UIButtonRotation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The dictionary is new for every __towatch call. It goes to LuaDump.DumpValue
            // together with the object and "UIButtonRotation" after a fresh table has been pushed.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIButtonRotation", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // A userdata whose address is not in objs is reported as nil; otherwise the stored
            // entry is cast to UIButtonRotation and compared with null, and the cast throws for an
            // entry of any other type.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIButtonRotation)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // setfield pops each function after storing it under its name, which keeps the method
            // table at -2 for every following pair.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_tweenTarget); LuaDLL.lua_setfield(L, -2, "get_tweenTarget");
            LuaDLL.lua_pushstdcallcfunction(L, set_tweenTarget); LuaDLL.lua_setfield(L, -2, "set_tweenTarget");
            LuaDLL.lua_pushstdcallcfunction(L, get_hover); LuaDLL.lua_setfield(L, -2, "get_hover");
            LuaDLL.lua_pushstdcallcfunction(L, set_hover); LuaDLL.lua_setfield(L, -2, "set_hover");
            LuaDLL.lua_pushstdcallcfunction(L, get_pressed); LuaDLL.lua_setfield(L, -2, "get_pressed");
            LuaDLL.lua_pushstdcallcfunction(L, set_pressed); LuaDLL.lua_setfield(L, -2, "set_pressed");
            LuaDLL.lua_pushstdcallcfunction(L, get_duration); LuaDLL.lua_setfield(L, -2, "get_duration");
            LuaDLL.lua_pushstdcallcfunction(L, set_duration); LuaDLL.lua_setfield(L, -2, "set_duration");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal consumes this copy as mtUIButtonRotation while the original stays for the
            // proxy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIButtonRotation");
            // The new table gets __index set to the method table and is published as
            // mtpUIButtonRotation, so a table using it as metatable finds missing keys in
            // mtUIButtonRotation.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIButtonRotation");
            // Pops the method table, leaving the stack at its starting height.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // After this pair and setmetatable, lookups that miss in mtUIButtonRotation continue
            // through mtpMonoBehaviour's __index.
            LuaDLL.lua_getglobal(L, "mtUIButtonRotation");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // This table gets name = "UIButtonRotation", __gc and __towatch, and is what the
            // global UIButtonRotation ends up holding.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIButtonRotation");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // The three pushvalue(-4) calls copy, in order, mtUIButtonRotation, the name table and
            // the empty table, which become createcstable's three arguments; no results are kept.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Sets the empty table as metatable of the name table, publishes the name table as
            // UIButtonRotation, then pops mtUIButtonRotation to rebalance the stack.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIButtonRotation");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
