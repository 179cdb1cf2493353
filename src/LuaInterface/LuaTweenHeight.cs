/*
 * Exposes a TweenHeight component to Lua. Each callback pulls the component from stack slot 1 and
 * raises a Lua error with a "nullobj call" traceback when it is absent. The callback then moves an
 * int or bool field, pushes the cached UIWidget, or forwards a call. Begin is the one entry that
 * takes no component in slot 1; it builds a tween from a UIWidget, a float and an int. Register
 * must run before SetMtLink, and SetMtLink also expects mtpUITweener to be registered already.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for TweenHeight: method table mtTweenHeight (accessors get_/set_, methods, get_isnil, unbind) and the global "TweenHeight".
    /// </summary>
    public class LuaTweenHeight
    {
        /// <summary>
        /// This alias of LuaStatic.objs is shared with every other binding. Its keys are userdata
        /// pointers converted to Int64.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_from(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            // A missing component and one of another type both become null through the as-cast.
            // Both end in lua_error before any field is touched.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Integer fields use lua_pushinteger and lua_tointeger, where the float-based bindings
            // use the number functions.
            LuaDLL.lua_pushinteger(L, obj.from);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_from(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.from = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_to(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.to);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_to(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.to = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_updateTable(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.updateTable);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_updateTable(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies: only nil and false store false. Passing 0 or an empty string
            // sets updateTable to true.
            obj.updateTable = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cachedWidget(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null cachedWidget is pushed as nil instead of being wrapped. No setter is
            // registered for it.
            if (obj.cachedWidget == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.cachedWidget, "UIWidget");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_height(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.height);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_height(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger yields 0 for a nil or non-numeric argument, so such a call sets height
            // to 0.
            obj.height = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.value);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_value(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.value = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Begin(IntPtr L)
        {
            // This hard cast throws InvalidCastException when slot 1 holds something other than a
            // UIWidget. A null is passed on to TweenHeight.Begin without a check.
            UIWidget a1 = (UIWidget)Funcs.GetObj(L, 1);
            float a2 = (float)LuaDLL.lua_tonumber(L, 2);
            // A missing or non-numeric third argument becomes 0, as does a missing second argument
            // through lua_tonumber.
            int a3 = LuaDLL.lua_tointeger(L, 3);
            TweenHeight r = TweenHeight.Begin(a1, a2, a3);
            // A string or number in slot 4 overrides the type name "TweenHeight" under which the
            // returned tween is registered. A null result is pushed as nil.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "TweenHeight");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetStartToCurrentValue(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.SetStartToCurrentValue();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetEndToCurrentValue(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.SetEndToCurrentValue();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            TweenHeight obj = Funcs.GetObj(L, 1) as TweenHeight;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dictionary per call keeps anything an earlier dump recorded out of this one.
            // The table pushed next goes to DumpValue, and the stack top is returned.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "TweenHeight", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The userdata pointer in slot 1 is the lookup key. A found entry is cast to
            // TweenHeight, so the null comparison uses that type's == operator, and an entry of
            // another type throws. An unknown pointer reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (TweenHeight)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The stack is balanced. The new method table is published as mtTweenHeight via a
            // copy, wired as __index of a proxy published as mtpTweenHeight, and finally popped.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_from); LuaDLL.lua_setfield(L, -2, "get_from");
            LuaDLL.lua_pushstdcallcfunction(L, set_from); LuaDLL.lua_setfield(L, -2, "set_from");
            LuaDLL.lua_pushstdcallcfunction(L, get_to); LuaDLL.lua_setfield(L, -2, "get_to");
            LuaDLL.lua_pushstdcallcfunction(L, set_to); LuaDLL.lua_setfield(L, -2, "set_to");
            LuaDLL.lua_pushstdcallcfunction(L, get_updateTable); LuaDLL.lua_setfield(L, -2, "get_updateTable");
            LuaDLL.lua_pushstdcallcfunction(L, set_updateTable); LuaDLL.lua_setfield(L, -2, "set_updateTable");
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedWidget); LuaDLL.lua_setfield(L, -2, "get_cachedWidget");
            LuaDLL.lua_pushstdcallcfunction(L, get_height); LuaDLL.lua_setfield(L, -2, "get_height");
            LuaDLL.lua_pushstdcallcfunction(L, set_height); LuaDLL.lua_setfield(L, -2, "set_height");
            LuaDLL.lua_pushstdcallcfunction(L, get_value); LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value); LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, Begin); LuaDLL.lua_setfield(L, -2, "Begin");
            LuaDLL.lua_pushstdcallcfunction(L, SetStartToCurrentValue); LuaDLL.lua_setfield(L, -2, "SetStartToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, SetEndToCurrentValue); LuaDLL.lua_setfield(L, -2, "SetEndToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The duplicate is consumed by lua_setglobal, leaving the original for the __index
            // assignment.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTweenHeight");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTweenHeight");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // This depends on Register having created mtTweenHeight. Setting mtpUITweener as its
            // metatable lets keys it lacks resolve through mtpUITweener's __index.
            LuaDLL.lua_getglobal(L, "mtTweenHeight");
            LuaDLL.lua_getglobal(L, "mtpUITweener");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "TweenHeight");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // With [mt, T, G, createcstable] on the stack, three pushvalue(-4) calls copy mt, T
            // and G in order, because each push moves the target one slot up. pcall keeps no
            // results. G then becomes T's metatable, T becomes the global TweenHeight, and mt is
            // popped.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "TweenHeight");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
