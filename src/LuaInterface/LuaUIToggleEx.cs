/*
 * Exposes UIToggleEx to Lua as C callbacks. Per-instance accessors cover group, the active and
 * inactive sprites and animations, the flags, onChange, value and isChecked, alongside the Set
 * method. Static accessors cover UIToggleEx.list and UIToggleEx.current. Register publishes the
 * method table as mtUIToggleEx with a proxy mtpUIToggleEx, and SetMtLink chains it to
 * mtpUIWidgetContainer and creates the global "UIToggleEx" through createcstable. Instance
 * callbacks read self from slot 1 and raise a Lua error if it is missing, while the static ones
 * take their only argument from slot 1. List members travel as 1-based Lua arrays that are built
 * or read element by element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIToggleEx: method table mtUIToggleEx (accessors get_/set_, methods, get_isnil, unbind) and the global "UIToggleEx".
    /// </summary>
    public class LuaUIToggleEx
    {
        /// <summary>
        /// Shares LuaStatic.objs, keyed by a userdata address; only get_isnil reads it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_group(IntPtr L)
        {
            // The as-cast gives null for a missing self or one of another type, and both raise the
            // error below.
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.group);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_group(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger yields 0 for a value that is neither a number nor a numeric string, so
            // set_group(obj, "x") sets group to 0.
            obj.group = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_activeSprite(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Null or destroyed sprites give nil; any other sprite is wrapped under the base name
            // "UIWidget", whatever its concrete class.
            if (obj.activeSprite == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.activeSprite, "UIWidget");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_activeSprite(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Direct cast: null clears the field, and a non-UIWidget object throws
            // InvalidCastException.
            obj.activeSprite = (UIWidget)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_activeAnimation(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The same nil-or-wrap rule applies to the Animation component, with the type name
            // "Animation".
            if (obj.activeAnimation == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.activeAnimation, "Animation");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_activeAnimation(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same cast rule as set_activeSprite, with Animation as the target type.
            obj.activeAnimation = (Animation)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_inactiveSprite(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.inactiveSprite == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.inactiveSprite, "UIWidget");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_inactiveSprite(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.inactiveSprite = (UIWidget)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_inactiveAnimation(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.inactiveAnimation == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.inactiveAnimation, "Animation");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_inactiveAnimation(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.inactiveAnimation = (Animation)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_startsActive(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.startsActive);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_startsActive(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean is false only for nil and false, so passing 0 or an empty string sets
            // startsActive to true.
            obj.startsActive = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_instantTween(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.instantTween);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_instantTween(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same truthiness rule as set_startsActive.
            obj.instantTween = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_optionCanBeNone(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.optionCanBeNone);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_optionCanBeNone(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same truthiness rule as set_startsActive.
            obj.optionCanBeNone = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onChange(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Always returns a new table, which stays empty when onChange is null.
            LuaDLL.lua_newtable(L);
            // Indices follow list positions: a null entry stores nil at its index, so a list [a,
            // null, b] gives t[1]=a and t[3]=b, and Lua's length of that table may be 1 or 3.
            if (obj.onChange != null) { int n = 0; foreach (var e in obj.onChange) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "EventDelegate"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onChange(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Stays null unless slot 2 is a table, so passing nil or a non-table clears onChange
            // instead of leaving it unchanged.
            List<EventDelegate> v = null;
            // Reads keys 1..n, with n from lua_objlen, casting each to EventDelegate and popping
            // it so the stack stays level; entries past a nil hole may be skipped.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<EventDelegate>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((EventDelegate)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            // The whole list is replaced, not merged with the existing one.
            obj.onChange = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_list(IntPtr L)
        {
            // Static member: there is no self argument and no null check, so no instance is
            // needed.
            LuaDLL.lua_newtable(L);
            // Elements are wrapped under "UIToggleEx" and keep their indices the same way
            // get_onChange does.
            if (UIToggleEx.list != null) { int n = 0; foreach (var e in UIToggleEx.list) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "UIToggleEx"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_list(IntPtr L)
        {
            // Slot 1 holds the value because the static setter has no self; a non-table sets
            // UIToggleEx.list to null.
            BetterList<UIToggleEx> v = null;
            // Builds a new BetterList in Lua array order that replaces the static list.
            if (LuaDLL.lua_istable(L, 1)) { int n = LuaDLL.lua_objlen(L, 1); v = new BetterList<UIToggleEx>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 1, k + 1); v.Add((UIToggleEx)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            UIToggleEx.list = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // The static UIToggleEx.current comes back as nil when it is unset or destroyed.
            if (UIToggleEx.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UIToggleEx.current, "UIToggleEx");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // Assigns straight from slot 1, with the direct cast as the only type check.
            UIToggleEx.current = (UIToggleEx)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // value and isChecked have separate accessor pairs that go through different C#
            // properties.
            LuaDLL.lua_pushboolean(L, obj.value);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_value(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any value other than nil or false sets value to true.
            obj.value = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isChecked(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isChecked);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isChecked(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same truthiness rule as set_value.
            obj.isChecked = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Set(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A missing argument reads as false, so Set(obj) passes false, while any value other
            // than nil or false passes true.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Set(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIToggleEx obj = Funcs.GetObj(L, 1) as UIToggleEx;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new map on each call keeps every dump's visited-object tracking separate.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIToggleEx", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The cast to UIToggleEx makes == use Unity's override, so a destroyed toggle reports
            // true; an address absent from objs also reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIToggleEx)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Each callback is stored under its Lua name while the method table sits at -2.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_group); LuaDLL.lua_setfield(L, -2, "get_group");
            LuaDLL.lua_pushstdcallcfunction(L, set_group); LuaDLL.lua_setfield(L, -2, "set_group");
            LuaDLL.lua_pushstdcallcfunction(L, get_activeSprite); LuaDLL.lua_setfield(L, -2, "get_activeSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_activeSprite); LuaDLL.lua_setfield(L, -2, "set_activeSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_activeAnimation); LuaDLL.lua_setfield(L, -2, "get_activeAnimation");
            LuaDLL.lua_pushstdcallcfunction(L, set_activeAnimation); LuaDLL.lua_setfield(L, -2, "set_activeAnimation");
            LuaDLL.lua_pushstdcallcfunction(L, get_inactiveSprite); LuaDLL.lua_setfield(L, -2, "get_inactiveSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_inactiveSprite); LuaDLL.lua_setfield(L, -2, "set_inactiveSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_inactiveAnimation); LuaDLL.lua_setfield(L, -2, "get_inactiveAnimation");
            LuaDLL.lua_pushstdcallcfunction(L, set_inactiveAnimation); LuaDLL.lua_setfield(L, -2, "set_inactiveAnimation");
            LuaDLL.lua_pushstdcallcfunction(L, get_startsActive); LuaDLL.lua_setfield(L, -2, "get_startsActive");
            LuaDLL.lua_pushstdcallcfunction(L, set_startsActive); LuaDLL.lua_setfield(L, -2, "set_startsActive");
            LuaDLL.lua_pushstdcallcfunction(L, get_instantTween); LuaDLL.lua_setfield(L, -2, "get_instantTween");
            LuaDLL.lua_pushstdcallcfunction(L, set_instantTween); LuaDLL.lua_setfield(L, -2, "set_instantTween");
            LuaDLL.lua_pushstdcallcfunction(L, get_optionCanBeNone); LuaDLL.lua_setfield(L, -2, "get_optionCanBeNone");
            LuaDLL.lua_pushstdcallcfunction(L, set_optionCanBeNone); LuaDLL.lua_setfield(L, -2, "set_optionCanBeNone");
            LuaDLL.lua_pushstdcallcfunction(L, get_onChange); LuaDLL.lua_setfield(L, -2, "get_onChange");
            LuaDLL.lua_pushstdcallcfunction(L, set_onChange); LuaDLL.lua_setfield(L, -2, "set_onChange");
            // The static list and current accessors sit in the same table as the instance
            // accessors.
            LuaDLL.lua_pushstdcallcfunction(L, get_list); LuaDLL.lua_setfield(L, -2, "get_list");
            LuaDLL.lua_pushstdcallcfunction(L, set_list); LuaDLL.lua_setfield(L, -2, "set_list");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, get_value); LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value); LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, get_isChecked); LuaDLL.lua_setfield(L, -2, "get_isChecked");
            LuaDLL.lua_pushstdcallcfunction(L, set_isChecked); LuaDLL.lua_setfield(L, -2, "set_isChecked");
            LuaDLL.lua_pushstdcallcfunction(L, Set); LuaDLL.lua_setfield(L, -2, "Set");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to the shared LuaStatic.removeGameObjectFrameCache.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal consumes this copy, which keeps the method table on the stack for the
            // proxy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIToggleEx");
            // mtpUIToggleEx holds only __index, pointing at mtUIToggleEx.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIToggleEx");
            // Pops the method table so the stack ends as it began.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Register must already have run for UIToggleEx and for UIWidgetContainer, because
            // both tables are read from globals.
            LuaDLL.lua_getglobal(L, "mtUIToggleEx");
            LuaDLL.lua_getglobal(L, "mtpUIWidgetContainer");
            // mtpUIWidgetContainer becomes the metatable of mtUIToggleEx, so missing names fall
            // back to the parent's methods.
            LuaDLL.lua_setmetatable(L, -2);
            // This table carries the class name, __gc and __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIToggleEx");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack is now the method table, the name table and this new table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each -4 copies one slot deeper as the stack grows: the method table, the name table,
            // then the new table.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Results are discarded; on success only the three tables remain.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The table passed third becomes the metatable of the name table.
            LuaDLL.lua_setmetatable(L, -2);
            // The global UIToggleEx is the name table.
            LuaDLL.lua_setglobal(L, "UIToggleEx");
            // Pops mtUIToggleEx.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
