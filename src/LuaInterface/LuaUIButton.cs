/*
 * Maps UIButton to Lua. Static callbacks read or write its sprite names, Sprite references, flags
 * and onClick list, call SetState, and expose the static UIButton.current. Every callback except
 * get_current, set_current and get_isnil takes the button at stack index 1 and raises a Lua error
 * when it does not resolve to a UIButton. onClick crosses as a freshly built collection in each
 * direction, so edits made in Lua take effect only when a whole table is assigned back. Register
 * runs first; SetMtLink then chains mtUIButton under mtpUIButtonColor and publishes the global
 * UIButton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIButton: method table mtUIButton (accessors get_/set_, methods, get_isnil, unbind) and the global "UIButton".
    /// </summary>
    public class LuaUIButton
    {
        /// <summary>
        /// The same dictionary object as LuaStatic.objs, consulted only by get_isnil.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dragHighlight(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            // obj is null when argument 1 is nil or not a UIButton, and that is raised as a Lua
            // error with a traceback and the message nullobj call.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.dragHighlight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_dragHighlight(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil and false give false; every other Lua value, including 0 and the empty string,
            // gives true.
            obj.dragHighlight = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hoverSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.hoverSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hoverSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tostring also accepts a number and converts it, so a Lua number 5 is stored as
            // the sprite name "5".
            obj.hoverSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pressedSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.pressedSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pressedSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // pressedSprite and disabledSprite follow the same string conversion as hoverSprite.
            obj.pressedSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disabledSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.disabledSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disabledSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.disabledSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hoverSprite2D(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null hoverSprite2D returns nil; otherwise it is wrapped under the Lua type name
            // Sprite, as the other Sprite getters here do.
            if (obj.hoverSprite2D == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.hoverSprite2D, "Sprite");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hoverSprite2D(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A direct cast to Sprite: an object of another type throws InvalidCastException,
            // unlike argument 1, whose as-cast only yields null.
            obj.hoverSprite2D = (Sprite)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pressedSprite2D(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.pressedSprite2D == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.pressedSprite2D, "Sprite");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pressedSprite2D(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.pressedSprite2D = (Sprite)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disabledSprite2D(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.disabledSprite2D == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.disabledSprite2D, "Sprite");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disabledSprite2D(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.disabledSprite2D = (Sprite)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pixelSnap(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.pixelSnap);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pixelSnap(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any value other than nil or false turns pixelSnap on.
            obj.pixelSnap = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_donotSetSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.donotSetSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_donotSetSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // donotSetSprite uses the same truthiness rule, so passing nothing clears it.
            obj.donotSetSprite = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Returns a snapshot. A new Lua table is built on each call, so changing its slots does
        /// not alter obj.onClick; to change the list, pass a whole table to set_onClick.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onClick(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Entries go to indices 1 to n in list order, and a null entry still uses up its index
            // as nil. For example, [d1, null, d3] gives t[1] = d1, t[3] = d3 and no t[2]. A null
            // list yields an empty table rather than nil.
            if (obj.onClick != null) { int n = 0; foreach (var e in obj.onClick) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "EventDelegate"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// Replaces obj.onClick with a new list built from argument 2; it never appends to the
        /// existing list.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onClick(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            List<EventDelegate> v = null;
            // lua_objlen gives n. For k from 0 to n-1, the element at k+1 is pushed with rawgeti,
            // which skips metamethods, then converted from the top of the stack with a direct cast
            // to EventDelegate and popped so the stack stays level. A table {d1, d2} gives n = 2
            // and a list of two.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<EventDelegate>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((EventDelegate)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            // Anything other than a table, nil included, leaves v null, so onClick is set to null,
            // not to an empty list.
            obj.onClick = v;
            return 0;
        }
        /// <summary>
        /// Reads the static UIButton.current, so there is no instance argument and no nullobj
        /// guard; a null current returns nil.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            if (UIButton.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UIButton.current, "UIButton");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // The value comes from index 1 because nothing precedes it. It is a direct cast, so a
            // non-UIButton argument throws InvalidCastException.
            UIButton.current = (UIButton)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_normalSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // normalSprite is returned as a Lua string like the other sprite names.
            LuaDLL.lua_pushstring(L, obj.normalSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_normalSprite(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.normalSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_normalSprite2D(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // normalSprite2D follows the nil-or-Sprite wrapping of the other 2D sprite getters.
            if (obj.normalSprite2D == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.normalSprite2D, "Sprite");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_normalSprite2D(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.normalSprite2D = (Sprite)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isEnabled(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isEnabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isEnabled(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A missing argument is read as false, so calling the setter with no value sets
            // isEnabled to false.
            obj.isEnabled = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Argument 2 is an integer cast to UIButtonColor.State and argument 3 a truthy flag; both
        /// are handed to obj.SetState in that order.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetState(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // There is no range check: lua_tointeger yields 0 for a non-number, and any integer,
            // even one matching no State member, is cast and passed on.
            UIButtonColor.State a1 = (UIButtonColor.State)LuaDLL.lua_tointeger(L, 2);
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            obj.SetState(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIButton obj = Funcs.GetObj(L, 1) as UIButton;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Each call starts from an empty dumped dictionary and a fresh table, dumping from
            // depth 0 under the name UIButton; one value, the stack top afterwards, is returned.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIButton", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Reads argument 1 as a raw userdata address. An address absent from objs gives true;
            // a present one gives UIButton's == against null, picked by the cast instead of object
            // reference equality.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIButton)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Stack-neutral: the callback table is copied into global mtUIButton and also set as
        /// __index of a new table stored as mtpUIButton, then the original is popped.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_dragHighlight); LuaDLL.lua_setfield(L, -2, "get_dragHighlight");
            LuaDLL.lua_pushstdcallcfunction(L, set_dragHighlight); LuaDLL.lua_setfield(L, -2, "set_dragHighlight");
            LuaDLL.lua_pushstdcallcfunction(L, get_hoverSprite); LuaDLL.lua_setfield(L, -2, "get_hoverSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_hoverSprite); LuaDLL.lua_setfield(L, -2, "set_hoverSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_pressedSprite); LuaDLL.lua_setfield(L, -2, "get_pressedSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_pressedSprite); LuaDLL.lua_setfield(L, -2, "set_pressedSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_disabledSprite); LuaDLL.lua_setfield(L, -2, "get_disabledSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_disabledSprite); LuaDLL.lua_setfield(L, -2, "set_disabledSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_hoverSprite2D); LuaDLL.lua_setfield(L, -2, "get_hoverSprite2D");
            LuaDLL.lua_pushstdcallcfunction(L, set_hoverSprite2D); LuaDLL.lua_setfield(L, -2, "set_hoverSprite2D");
            LuaDLL.lua_pushstdcallcfunction(L, get_pressedSprite2D); LuaDLL.lua_setfield(L, -2, "get_pressedSprite2D");
            LuaDLL.lua_pushstdcallcfunction(L, set_pressedSprite2D); LuaDLL.lua_setfield(L, -2, "set_pressedSprite2D");
            LuaDLL.lua_pushstdcallcfunction(L, get_disabledSprite2D); LuaDLL.lua_setfield(L, -2, "get_disabledSprite2D");
            LuaDLL.lua_pushstdcallcfunction(L, set_disabledSprite2D); LuaDLL.lua_setfield(L, -2, "set_disabledSprite2D");
            LuaDLL.lua_pushstdcallcfunction(L, get_pixelSnap); LuaDLL.lua_setfield(L, -2, "get_pixelSnap");
            LuaDLL.lua_pushstdcallcfunction(L, set_pixelSnap); LuaDLL.lua_setfield(L, -2, "set_pixelSnap");
            LuaDLL.lua_pushstdcallcfunction(L, get_donotSetSprite); LuaDLL.lua_setfield(L, -2, "get_donotSetSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_donotSetSprite); LuaDLL.lua_setfield(L, -2, "set_donotSetSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_onClick); LuaDLL.lua_setfield(L, -2, "get_onClick");
            LuaDLL.lua_pushstdcallcfunction(L, set_onClick); LuaDLL.lua_setfield(L, -2, "set_onClick");
            // current is static on UIButton, but its accessors are stored in the same method table
            // as the instance accessors.
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, get_normalSprite); LuaDLL.lua_setfield(L, -2, "get_normalSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_normalSprite); LuaDLL.lua_setfield(L, -2, "set_normalSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_normalSprite2D); LuaDLL.lua_setfield(L, -2, "get_normalSprite2D");
            LuaDLL.lua_pushstdcallcfunction(L, set_normalSprite2D); LuaDLL.lua_setfield(L, -2, "set_normalSprite2D");
            LuaDLL.lua_pushstdcallcfunction(L, get_isEnabled); LuaDLL.lua_setfield(L, -2, "get_isEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, set_isEnabled); LuaDLL.lua_setfield(L, -2, "set_isEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, SetState); LuaDLL.lua_setfield(L, -2, "SetState");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is not a UIButton member; it is bound to
            // LuaStatic.removeGameObjectFrameCache.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIButton");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIButton");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // mtpUIButtonColor must already be a global for the chain to form. The setmetatable
            // below pops it and makes it the metatable of mtUIButton, so names absent here resolve
            // through its __index.
            LuaDLL.lua_getglobal(L, "mtUIButton");
            LuaDLL.lua_getglobal(L, "mtpUIButtonColor");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIButton");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Call the table with name, __gc and __towatch meta, and the later empty table cls;
            // the stack is [mtUIButton, meta, cls, createcstable]. The three pushvalue(-4) calls
            // copy mtUIButton, meta and cls, and pcall invokes createcstable with them, keeping no
            // results.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // cls becomes the metatable of meta. setglobal stores meta as UIButton, and the pop
            // drops mtUIButton, so the stack ends where it started.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIButton");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
