/*
 * Exposes a UIButtonColor component to Lua. Each static callback resolves the component from stack
 * slot 1, raises a Lua error if it is absent, then converts one field or call between Lua values
 * and C# types: Colors as wrapped objects, enums as integers and floats as numbers. Register
 * collects the callbacks in a method table published as mtUIButtonColor, with a proxy
 * mtpUIButtonColor whose __index points at it. SetMtLink then chains mtUIButtonColor to
 * mtpUIWidgetContainer and publishes the global UIButtonColor, so both Register calls must be done
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIButtonColor: method table mtUIButtonColor (accessors get_/set_, methods, get_isnil, unbind) and the global "UIButtonColor".
    /// </summary>
    public class LuaUIButtonColor
    {
        /// <summary>
        /// A reference to the shared LuaStatic.objs dictionary, not a copy; get_isnil reads it by
        /// userdata pointer.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_tweenTarget(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            // This guard is shared by every callback: nil or a wrong-typed object in slot 1
            // produces a traceback tagged "nullobj call" and a Lua error before any field access.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.tweenTarget == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.tweenTarget, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_tweenTarget(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A value in slot 2 that is not a GameObject makes this cast throw
            // InvalidCastException.
            obj.tweenTarget = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hover(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Color is a struct, so it is boxed and handed to addGameObject2Lua under the "Color"
            // type name; unlike the GameObject getter, no nil check applies.
            LuaStatic.addGameObject2Lua(L, obj.hover, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hover(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Passing nil or nothing resets hover to default(Color), i.e. (0,0,0,0); any other
            // value must unbox as a Color or the cast throws.
            obj.hover = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pressed(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.pressed, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pressed(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.pressed = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disabledColor(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.disabledColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disabledColor(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.disabledColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_duration(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.duration);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_duration(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber yields a double that is narrowed to float, so 0.1 comes back from
            // get_duration as about 0.10000000149; a non-numeric value reads as 0.
            obj.duration = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_state(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The State enum crosses to Lua as its underlying integer.
            LuaDLL.lua_pushinteger(L, (int)obj.state);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_state(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any integer is cast to State without checking that it names a member, so a value
            // such as 42 is stored as is.
            obj.state = (UIButtonColor.State)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_defaultColor(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.defaultColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_defaultColor(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.defaultColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isEnabled(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isEnabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isEnabled(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Only nil and false disable the button; every other value, including 0, enables it.
            obj.isEnabled = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetState(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is the target State as an integer and slot 3 a Lua boolean; a missing slot 3
            // reads as false.
            UIButtonColor.State a1 = (UIButtonColor.State)LuaDLL.lua_tointeger(L, 2);
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            // Nothing is pushed, so the Lua call returns no values.
            obj.SetState(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIButtonColor obj = Funcs.GetObj(L, 1) as UIButtonColor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The table pushed here is the one result the caller receives, and the dumped
            // dictionary starts empty on each call.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIButtonColor", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Handles stale or unregistered handles: a userdata with no objs entry reports true
            // rather than raising an error like the other callbacks do.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIButtonColor)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The method table stays at the top of the stack while each setfield at -2 pops one
            // function into it under its Lua name.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_tweenTarget); LuaDLL.lua_setfield(L, -2, "get_tweenTarget");
            LuaDLL.lua_pushstdcallcfunction(L, set_tweenTarget); LuaDLL.lua_setfield(L, -2, "set_tweenTarget");
            LuaDLL.lua_pushstdcallcfunction(L, get_hover); LuaDLL.lua_setfield(L, -2, "get_hover");
            LuaDLL.lua_pushstdcallcfunction(L, set_hover); LuaDLL.lua_setfield(L, -2, "set_hover");
            LuaDLL.lua_pushstdcallcfunction(L, get_pressed); LuaDLL.lua_setfield(L, -2, "get_pressed");
            LuaDLL.lua_pushstdcallcfunction(L, set_pressed); LuaDLL.lua_setfield(L, -2, "set_pressed");
            LuaDLL.lua_pushstdcallcfunction(L, get_disabledColor); LuaDLL.lua_setfield(L, -2, "get_disabledColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_disabledColor); LuaDLL.lua_setfield(L, -2, "set_disabledColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_duration); LuaDLL.lua_setfield(L, -2, "get_duration");
            LuaDLL.lua_pushstdcallcfunction(L, set_duration); LuaDLL.lua_setfield(L, -2, "set_duration");
            LuaDLL.lua_pushstdcallcfunction(L, get_state); LuaDLL.lua_setfield(L, -2, "get_state");
            LuaDLL.lua_pushstdcallcfunction(L, set_state); LuaDLL.lua_setfield(L, -2, "set_state");
            LuaDLL.lua_pushstdcallcfunction(L, get_defaultColor); LuaDLL.lua_setfield(L, -2, "get_defaultColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_defaultColor); LuaDLL.lua_setfield(L, -2, "set_defaultColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_isEnabled); LuaDLL.lua_setfield(L, -2, "get_isEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, set_isEnabled); LuaDLL.lua_setfield(L, -2, "set_isEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, SetState); LuaDLL.lua_setfield(L, -2, "SetState");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The duplicate lets setglobal consume one copy while the other stays for the proxy
            // table built next.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIButtonColor");
            LuaDLL.lua_newtable(L);
            // After newtable the method table sits at -2; the proxy stores it as __index, so reads
            // on mtpUIButtonColor resolve to these callbacks.
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIButtonColor");
            // Pops the remaining method table, leaving the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIButtonColor");
            // Links to mtpUIWidgetContainer rather than mtpMonoBehaviour, so keys absent here
            // continue through the UIWidgetContainer chain; if that global is unset, lua_getglobal
            // pushes nil and no chain is set.
            LuaDLL.lua_getglobal(L, "mtpUIWidgetContainer");
            LuaDLL.lua_setmetatable(L, -2);
            // Starts the table that receives the name, the __gc hook and __towatch, and that is
            // later published as the UIButtonColor global.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIButtonColor");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack holds the method table, the name table, the empty table and createcstable;
            // each push at -4 reaches one slot further back as the stack grows, so the three
            // copies arrive as arguments in that same order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Pops the function and its three arguments; with 0 results requested, nothing is left
            // behind on success.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the table that was passed as the third argument and sets it as the metatable of
            // the name table below it.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIButtonColor");
            // Removes the method table fetched at the start.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
