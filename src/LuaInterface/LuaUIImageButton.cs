/*
 * Binds an image-button component to Lua. The static callbacks get and set its target sprite, four
 * sprite names and two flags, and each takes the component from stack slot 1. Register publishes
 * the callback table as mtUIImageButton together with the wrapper mtpUIImageButton, whose __index
 * points back to it. SetMtLink then chains the table onto mtpMonoBehaviour and publishes the
 * global UIImageButton class table. Both globals that SetMtLink reads must already exist, so
 * Register for this type and for the MonoBehaviour binding runs first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIImageButton: method table mtUIImageButton (accessors get_/set_, methods, get_isnil, unbind) and the global "UIImageButton".
    /// </summary>
    public class LuaUIImageButton
    {
        /// <summary>
        /// Alias of LuaStatic.objs, the shared table that maps a userdata's address to its object;
        /// read only by get_isnil here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// An unresolved slot 1 is reported through traceback and lua_error, as in every instance
        /// callback here. A missing target pushes nil; otherwise the sprite is wrapped under the
        /// type name "UISprite".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.target == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.target, "UISprite");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil in slot 2 clears the target to null; an object that is not a UISprite makes the
            // cast throw.
            obj.target = (UISprite)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_normalSprite(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Sprite names are pushed as Lua strings, one result each.
            LuaDLL.lua_pushstring(L, obj.normalSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_normalSprite(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The string in slot 2 replaces the sprite name; the other sprite-name setters work
            // the same way.
            obj.normalSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hoverSprite(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.hoverSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hoverSprite(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.hoverSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pressedSprite(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.pressedSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pressedSprite(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.pressedSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disabledSprite(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.disabledSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disabledSprite(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.disabledSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pixelSnap(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The bool maps directly to a Lua boolean.
            LuaDLL.lua_pushboolean(L, obj.pixelSnap);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pixelSnap(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Under Lua truth only nil and false clear pixelSnap, so a numeric 0 sets it.
            obj.pixelSnap = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isEnabled(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Reads isEnabled from the component at call time.
            LuaDLL.lua_pushboolean(L, obj.isEnabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isEnabled(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Assigns the flag through isEnabled with the same truth rule as the other boolean
            // setters; false and nil disable, anything else enables.
            obj.isEnabled = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIImageButton obj = Funcs.GetObj(L, 1) as UIImageButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Each call starts its own visited set and pushes the table that DumpValue fills,
            // which is the single result.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIImageButton", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An address missing from objs reads as nil. One that is present is cast to
            // UIImageButton and compared with null, which also reports a component whose stored
            // reference is null.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIImageButton)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Fifteen callbacks go into the new table, each added by pushing the function and
            // storing it with setfield at -2, which keeps the table on top.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_target); LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target); LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_normalSprite); LuaDLL.lua_setfield(L, -2, "get_normalSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_normalSprite); LuaDLL.lua_setfield(L, -2, "set_normalSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_hoverSprite); LuaDLL.lua_setfield(L, -2, "get_hoverSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_hoverSprite); LuaDLL.lua_setfield(L, -2, "set_hoverSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_pressedSprite); LuaDLL.lua_setfield(L, -2, "get_pressedSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_pressedSprite); LuaDLL.lua_setfield(L, -2, "set_pressedSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_disabledSprite); LuaDLL.lua_setfield(L, -2, "get_disabledSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_disabledSprite); LuaDLL.lua_setfield(L, -2, "set_disabledSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_pixelSnap); LuaDLL.lua_setfield(L, -2, "get_pixelSnap");
            LuaDLL.lua_pushstdcallcfunction(L, set_pixelSnap); LuaDLL.lua_setfield(L, -2, "set_pixelSnap");
            LuaDLL.lua_pushstdcallcfunction(L, get_isEnabled); LuaDLL.lua_setfield(L, -2, "get_isEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, set_isEnabled); LuaDLL.lua_setfield(L, -2, "set_isEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind reuses LuaStatic.removeGameObjectFrameCache, the same function the other
            // bindings register.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Stack [mt, mt] then [mt]: one copy becomes the global mtUIImageButton. The new table
            // that follows gets __index = mt and is published as mtpUIImageButton, and the final
            // pop clears mt.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIImageButton");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIImageButton");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Attaches mtpMonoBehaviour as the metatable of mtUIImageButton, so methods not found
            // here resolve through the MonoBehaviour binding's __index.
            LuaDLL.lua_getglobal(L, "mtUIImageButton");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // Class table holding name, the shared __gc (LuaStatic.GameObjectGC) and this
            // binding's __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIImageButton");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // createcstable is called under pcall with (mt, cls, new table), obtained by three
            // pushvalue(-4) copies, and returns no results.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the third table as cls's metatable, publishes cls as the global UIImageButton,
            // then drops mt so the stack is balanced.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIImageButton");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
