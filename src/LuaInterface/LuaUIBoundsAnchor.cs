/*
 * Binds UIBoundsAnchor to Lua with the same layout as the other Lua classes here: static callbacks
 * take the component at stack index 1, convert arguments and results between Lua values and Unity
 * types, and return how many values they pushed. Enum fields cross as plain integers, and offsets
 * cross as Vector2 values through LuaStatic helpers. Register must precede SetMtLink, which reads
 * mtUIBoundsAnchor back, hangs it under mtpMonoBehaviour and publishes the global UIBoundsAnchor
 * table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIBoundsAnchor: method table mtUIBoundsAnchor (accessors get_/set_, methods, get_isnil, unbind) and the global "UIBoundsAnchor".
    /// </summary>
    public class LuaUIBoundsAnchor
    {
        /// <summary>
        /// Shares the object dictionary of LuaStatic.objs rather than keeping its own; in this
        /// class only get_isnil reads it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_uiCamera(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            // Argument 1 must resolve to a UIBoundsAnchor; nil or any other type leaves obj null
            // and turns the call into a Lua error with traceback text nullobj call.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // uiCamera is returned as nil when unset, and otherwise wrapped under the Lua type
            // name Camera.
            if (obj.uiCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.uiCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_uiCamera(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A direct cast: a non-Camera argument throws InvalidCastException, whereas the
            // as-cast above only yields null.
            obj.uiCamera = (Camera)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_container(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // container goes to Lua wrapped as GameObject, or as nil when null.
            if (obj.container == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.container, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_container(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Setters read the value at index 2, just after the instance, and return 0 because
            // they push nothing.
            obj.container = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_side(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Enums cross as their integer value, so Lua sees a number, not a member name.
            LuaDLL.lua_pushinteger(L, (int)obj.side);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_side(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger gives 0 for a non-numeric value, and C# enum casts do not check range.
            // So nil becomes Side value 0, and a number with no matching member is stored
            // unchanged.
            obj.side = (UIAnchor.Side)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_boundsPivot(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.boundsPivot);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_boundsPivot(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same conversion as side: an integer cast to UIWidget.Pivot with no range check.
            obj.boundsPivot = (UIWidget.Pivot)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_runOnlyOnce(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.runOnlyOnce);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_runOnlyOnce(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Truthiness decides, not type: nil and false clear runOnlyOnce, while any other
            // value, the number 0 included, sets it.
            obj.runOnlyOnce = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_relativeOffset(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Vector2 values go through LuaStatic.WriteVector2ToLua and ReadVector2FromLua, so
            // their Lua form is whatever those helpers use.
            LuaStatic.WriteVector2ToLua(L, obj.relativeOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_relativeOffset(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.relativeOffset = LuaStatic.ReadVector2FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pixelOffset(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector2ToLua(L, obj.pixelOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pixelOffset(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // pixelOffset takes the same Vector2 path as relativeOffset.
            obj.pixelOffset = LuaStatic.ReadVector2FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIBoundsAnchor obj = Funcs.GetObj(L, 1) as UIBoundsAnchor;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Each call gets a fresh dumped dictionary and a new table. DumpValue starts at depth
            // 0 with the type name UIBoundsAnchor, and the top of the stack afterwards is the
            // single result.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIBoundsAnchor", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Works on the raw userdata address without the nullobj guard. An unknown address
            // yields true; a known one yields the result of UIBoundsAnchor's own == against null,
            // which the cast selects.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIBoundsAnchor)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Builds the callback table and stores one copy as global mtUIBoundsAnchor. A wrapper
        /// whose __index is that table becomes mtpUIBoundsAnchor, then the original is popped so
        /// the stack ends as it began.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_uiCamera); LuaDLL.lua_setfield(L, -2, "get_uiCamera");
            LuaDLL.lua_pushstdcallcfunction(L, set_uiCamera); LuaDLL.lua_setfield(L, -2, "set_uiCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_container); LuaDLL.lua_setfield(L, -2, "get_container");
            LuaDLL.lua_pushstdcallcfunction(L, set_container); LuaDLL.lua_setfield(L, -2, "set_container");
            LuaDLL.lua_pushstdcallcfunction(L, get_side); LuaDLL.lua_setfield(L, -2, "get_side");
            LuaDLL.lua_pushstdcallcfunction(L, set_side); LuaDLL.lua_setfield(L, -2, "set_side");
            LuaDLL.lua_pushstdcallcfunction(L, get_boundsPivot); LuaDLL.lua_setfield(L, -2, "get_boundsPivot");
            LuaDLL.lua_pushstdcallcfunction(L, set_boundsPivot); LuaDLL.lua_setfield(L, -2, "set_boundsPivot");
            LuaDLL.lua_pushstdcallcfunction(L, get_runOnlyOnce); LuaDLL.lua_setfield(L, -2, "get_runOnlyOnce");
            LuaDLL.lua_pushstdcallcfunction(L, set_runOnlyOnce); LuaDLL.lua_setfield(L, -2, "set_runOnlyOnce");
            LuaDLL.lua_pushstdcallcfunction(L, get_relativeOffset); LuaDLL.lua_setfield(L, -2, "get_relativeOffset");
            LuaDLL.lua_pushstdcallcfunction(L, set_relativeOffset); LuaDLL.lua_setfield(L, -2, "set_relativeOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_pixelOffset); LuaDLL.lua_setfield(L, -2, "get_pixelOffset");
            LuaDLL.lua_pushstdcallcfunction(L, set_pixelOffset); LuaDLL.lua_setfield(L, -2, "set_pixelOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIBoundsAnchor");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIBoundsAnchor");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // The stack goes from [mtUIBoundsAnchor] to [mtUIBoundsAnchor, mtpMonoBehaviour].
            // setmetatable pops the parent wrapper and installs it on the method table, so lookups
            // missing here fall through to that wrapper's __index.
            LuaDLL.lua_getglobal(L, "mtUIBoundsAnchor");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIBoundsAnchor");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The three pushvalue(-4) calls copy mtUIBoundsAnchor, then the name/__gc/__towatch
            // table, then the empty table, so createcstable receives them as its three arguments.
            // pcall with 0 results pops all four values.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The table passed third to createcstable becomes the metatable of the
            // name/__gc/__towatch table. setglobal then publishes that table as UIBoundsAnchor,
            // and the pop discards mtUIBoundsAnchor.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIBoundsAnchor");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
