/*
 * Exposes a UIProgressBar component to Lua through static callbacks. Each instance callback takes
 * its target from stack slot 1 through Funcs.GetObj, raises a Lua error with a traceback when that
 * is not a UIProgressBar, and then pushes or assigns one member or calls one method. Register
 * collects the callbacks into a method table, publishes it, and wraps it as the __index of a
 * second global table. SetMtLink must run after Register and after mtpUIWidgetContainer exists: it
 * chains the method table to that parent and builds the global UIProgressBar table through the Lua
 * function createcstable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIProgressBar: method table mtUIProgressBar (accessors get_/set_, methods, get_isnil, unbind) and the global "UIProgressBar".
    /// </summary>
    public class LuaUIProgressBar
    {
        /// <summary>
        /// This is the same dictionary instance as LuaStatic.objs, so it sees every entry
        /// registered there. get_isnil looks entries up by the wrapping userdata's address
        /// converted to long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_thumb(IntPtr L)
        {
            // The as-cast yields null both when GetObj finds nothing and when it finds an object
            // of another type, so both cases take the error branch below. Every instance callback
            // in this class repeats this check.
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            // In standard Lua, lua_error does not return to the caller, so the trailing return 1
            // only completes the C# method.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The comparison uses Unity's overloaded == operator, so a destroyed Transform is
            // pushed as nil rather than wrapped. addGameObject2Lua is given the type name that
            // selects the wrapper for the value.
            if (obj.thumb == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.thumb, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_thumb(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The explicit cast throws InvalidCastException if GetObj returns an object that is
            // not a Transform. A null result is assigned as it is.
            obj.thumb = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_numberOfSteps(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.numberOfSteps);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_numberOfSteps(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger yields 0 for values that cannot be converted to a number, so passing a
            // non-numeric string sets numberOfSteps to 0.
            obj.numberOfSteps = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onChange(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The result is always a fresh table, even when onChange is null, so Lua code never
            // receives nil here. Edits to that table do not change the C# list.
            LuaDLL.lua_newtable(L);
            // Entries are stored from index 1 upward. lua_rawseti with nil leaves a hole: for a
            // list [d1, null, d2], index 1 holds d1, index 3 holds d2 and index 2 is absent, so
            // Lua's length operator may report 1 or 3.
            if (obj.onChange != null) { int n = 0; foreach (var e in obj.onChange) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "EventDelegate"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onChange(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            List<EventDelegate> v = null;
            // Any value that is not a table, including nil, leaves v null and so clears the list.
            // For a table {a, b}, lua_objlen gives 2 and indices 1 and 2 are read. Each element is
            // pushed, converted, then popped so the stack is the same after each pass. A
            // non-EventDelegate element makes the cast throw.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<EventDelegate>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((EventDelegate)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            // The old list is replaced as a whole, not edited in place.
            obj.onChange = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_MinValue(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.MinValue);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_MinValue(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber yields 0 for values that cannot be converted to a number. The double
            // result is narrowed to float, so precision beyond float is lost.
            obj.MinValue = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_MaxValue(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.MaxValue);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_MaxValue(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.MaxValue = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_autoprogress(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_pushboolean receives the C# bool directly, so Lua sees true or false, never nil.
            LuaDLL.lua_pushboolean(L, obj.autoprogress);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_autoprogress(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Under Lua truthiness only nil and false give false here; the number 0 and the empty
            // string both set the flag to true.
            obj.autoprogress = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mListenProgressEvent(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.mListenProgressEvent);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mListenProgressEvent(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.mListenProgressEvent = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // This accessor reads a static field and takes no instance argument, so it has no
            // null-object check. The static is compared with Unity's == operator, so a destroyed
            // instance is pushed as nil.
            if (UIProgressBar.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UIProgressBar.current, "UIProgressBar");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // The new value is read from stack index 1, not 2, because this static setter has no
            // instance argument.
            UIProgressBar.current = (UIProgressBar)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cachedTransform(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // cachedTransform and cachedCamera are read-only from Lua; Register adds no set_ entry
            // for them.
            if (obj.cachedTransform == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.cachedTransform, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cachedCamera(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.cachedCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.cachedCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_foregroundWidget(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.foregroundWidget == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.foregroundWidget, "UIWidget");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_foregroundWidget(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.foregroundWidget = (UIWidget)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_backgroundWidget(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.backgroundWidget == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.backgroundWidget, "UIWidget");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_backgroundWidget(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.backgroundWidget = (UIWidget)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fillDirection(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum is passed to Lua as its underlying integer.
            LuaDLL.lua_pushinteger(L, (int)obj.fillDirection);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fillDirection(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Casting an int to an enum does not check the value, so an integer outside the
            // defined FillDirection members is stored as it is.
            obj.fillDirection = (UIProgressBar.FillDirection)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.value);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_value(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.value = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_normalizedValue(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.normalizedValue);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_normalizedValue(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.normalizedValue = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_alpha(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.alpha);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_alpha(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.alpha = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AutoProgress(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Arguments are read by position, from slot 2 to slot 5. Missing trailing arguments
            // become false or 0 through lua_toboolean and lua_tonumber.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            float a4 = (float)LuaDLL.lua_tonumber(L, 5);
            obj.AutoProgress(a1, a2, a3, a4);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ForceUpdate(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ForceUpdate();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIProgressBar obj = Funcs.GetObj(L, 1) as UIProgressBar;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dumped map is created on each call, so nothing recorded by an earlier watch
            // call carries over into LuaDump.DumpValue.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The table is pushed before DumpValue runs. The function then returns one value,
            // taken from the top of the stack.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIProgressBar", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Unlike the other callbacks, this one does not use Funcs.GetObj. It looks up the
            // userdata address in objs, and a missing key reports true. A found entry is compared
            // with Unity's == operator, so a destroyed component also reports true. The direct
            // cast throws if the stored object is of another type.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIProgressBar)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Each following pair pushes a function and then stores it with lua_setfield at -2,
            // which pops it into the table. The table stays on top throughout.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_thumb); LuaDLL.lua_setfield(L, -2, "get_thumb");
            LuaDLL.lua_pushstdcallcfunction(L, set_thumb); LuaDLL.lua_setfield(L, -2, "set_thumb");
            LuaDLL.lua_pushstdcallcfunction(L, get_numberOfSteps); LuaDLL.lua_setfield(L, -2, "get_numberOfSteps");
            LuaDLL.lua_pushstdcallcfunction(L, set_numberOfSteps); LuaDLL.lua_setfield(L, -2, "set_numberOfSteps");
            LuaDLL.lua_pushstdcallcfunction(L, get_onChange); LuaDLL.lua_setfield(L, -2, "get_onChange");
            LuaDLL.lua_pushstdcallcfunction(L, set_onChange); LuaDLL.lua_setfield(L, -2, "set_onChange");
            LuaDLL.lua_pushstdcallcfunction(L, get_MinValue); LuaDLL.lua_setfield(L, -2, "get_MinValue");
            LuaDLL.lua_pushstdcallcfunction(L, set_MinValue); LuaDLL.lua_setfield(L, -2, "set_MinValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_MaxValue); LuaDLL.lua_setfield(L, -2, "get_MaxValue");
            LuaDLL.lua_pushstdcallcfunction(L, set_MaxValue); LuaDLL.lua_setfield(L, -2, "set_MaxValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_autoprogress); LuaDLL.lua_setfield(L, -2, "get_autoprogress");
            LuaDLL.lua_pushstdcallcfunction(L, set_autoprogress); LuaDLL.lua_setfield(L, -2, "set_autoprogress");
            LuaDLL.lua_pushstdcallcfunction(L, get_mListenProgressEvent); LuaDLL.lua_setfield(L, -2, "get_mListenProgressEvent");
            LuaDLL.lua_pushstdcallcfunction(L, set_mListenProgressEvent); LuaDLL.lua_setfield(L, -2, "set_mListenProgressEvent");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedTransform); LuaDLL.lua_setfield(L, -2, "get_cachedTransform");
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedCamera); LuaDLL.lua_setfield(L, -2, "get_cachedCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_foregroundWidget); LuaDLL.lua_setfield(L, -2, "get_foregroundWidget");
            LuaDLL.lua_pushstdcallcfunction(L, set_foregroundWidget); LuaDLL.lua_setfield(L, -2, "set_foregroundWidget");
            LuaDLL.lua_pushstdcallcfunction(L, get_backgroundWidget); LuaDLL.lua_setfield(L, -2, "get_backgroundWidget");
            LuaDLL.lua_pushstdcallcfunction(L, set_backgroundWidget); LuaDLL.lua_setfield(L, -2, "set_backgroundWidget");
            LuaDLL.lua_pushstdcallcfunction(L, get_fillDirection); LuaDLL.lua_setfield(L, -2, "get_fillDirection");
            LuaDLL.lua_pushstdcallcfunction(L, set_fillDirection); LuaDLL.lua_setfield(L, -2, "set_fillDirection");
            LuaDLL.lua_pushstdcallcfunction(L, get_value); LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value); LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, get_normalizedValue); LuaDLL.lua_setfield(L, -2, "get_normalizedValue");
            LuaDLL.lua_pushstdcallcfunction(L, set_normalizedValue); LuaDLL.lua_setfield(L, -2, "set_normalizedValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_alpha); LuaDLL.lua_setfield(L, -2, "get_alpha");
            LuaDLL.lua_pushstdcallcfunction(L, set_alpha); LuaDLL.lua_setfield(L, -2, "set_alpha");
            LuaDLL.lua_pushstdcallcfunction(L, AutoProgress); LuaDLL.lua_setfield(L, -2, "AutoProgress");
            LuaDLL.lua_pushstdcallcfunction(L, ForceUpdate); LuaDLL.lua_setfield(L, -2, "ForceUpdate");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to LuaStatic.removeGameObjectFrameCache rather than to a callback in
            // this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The table is duplicated so that lua_setglobal consumes the copy and the table stays
            // at -1 for the proxy below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIProgressBar");
            // A new table with __index pointing at the method table is stored as mtpUIProgressBar.
            // Tables built this way act as parents in SetMtLink, as mtpUIWidgetContainer does
            // here.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIProgressBar");
            // Pops the method table left over after the globals are set, so Register leaves the
            // stack as it found it.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Stack after these two calls: [mtUIProgressBar, mtpUIWidgetContainer].
            // lua_setmetatable pops the parent and makes it the metatable of the method table.
            // Keys missing from the method table are then looked up through the parent's __index.
            LuaDLL.lua_getglobal(L, "mtUIProgressBar");
            LuaDLL.lua_getglobal(L, "mtpUIWidgetContainer");
            LuaDLL.lua_setmetatable(L, -2);
            // Builds the table that becomes the global UIProgressBar. It holds a name, a __gc hook
            // and a __towatch hook, and the stack becomes [mt, meta].
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIProgressBar");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack before the call: [mt, meta, cls, createcstable]. Each pushvalue -4 reaches
            // three slots below the top. The first reaches mt, the second reaches meta, and the
            // third reaches cls, so the call is createcstable(mt, meta, cls).
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // The call asks for no results. When it succeeds, it removes the function and its
            // three arguments, which leaves [mt, meta, cls].
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops cls and makes it the metatable of meta. lua_setglobal then pops meta and stores
            // it as the global UIProgressBar.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIProgressBar");
            // Pops mtUIProgressBar, which restores the stack to its state on entry.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
