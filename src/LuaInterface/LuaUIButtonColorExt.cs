/*
 * Exposes a UIButtonColorExt component to Lua, including a list of tween targets that is copied
 * both ways between a C# List<GameObject> and a 1-based Lua array. Each callback resolves the
 * component from stack slot 1 and raises a Lua error if it is absent, then reads or writes one
 * field. Register publishes the callbacks as mtUIButtonColorExt with the proxy
 * mtpUIButtonColorExt. SetMtLink, run afterwards, chains them under mtpMonoBehaviour and creates
 * the global UIButtonColorExt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIButtonColorExt: method table mtUIButtonColorExt (accessors get_/set_, methods, get_isnil, unbind) and the global "UIButtonColorExt".
    /// </summary>
    public class LuaUIButtonColorExt
    {
        /// <summary>
        /// An alias of LuaStatic.objs shared by all binding classes.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_tweenTargets(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            // Nil, or a value that is not a UIButtonColorExt, in slot 1 triggers a traceback and a
            // Lua error.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new table is returned even when tweenTargets is null, so Lua gets an empty table
            // rather than nil.
            LuaDLL.lua_newtable(L);
            // Each element goes to index ++n, starting at 1; a null element pushes nil and leaves
            // a hole, so [A, null, C] gives t[1]=A and t[3]=C with t[2] absent.
            if (obj.tweenTargets != null) { int n = 0; foreach (var e in obj.tweenTargets) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "GameObject"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_tweenTargets(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Stays null unless slot 2 is a table, so passing nil or a non-table value sets
            // tweenTargets to null.
            List<GameObject> v = null;
            // lua_objlen gives the array length n, and entries 1..n are fetched, cast and popped
            // one at a time to keep the stack balanced; {A, B} yields a two-element list, and an
            // entry that is not a GameObject makes the cast throw.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<GameObject>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((GameObject)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            // The field receives a newly built list, so later changes to the Lua table do not
            // affect it.
            obj.tweenTargets = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_defaultColor(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.defaultColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_defaultColor(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Nil or no argument stores default(Color), with all four components 0; other values
            // must unbox as Color.
            obj.defaultColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hover(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Color values are boxed and wrapped under the "Color" type name.
            LuaStatic.addGameObject2Lua(L, obj.hover, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hover(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.hover = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pressed(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.pressed, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pressed(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.pressed = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_duration(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.duration);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_duration(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Lua number is narrowed from double to float; non-numeric input reads as 0.
            obj.duration = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIButtonColorExt obj = Funcs.GetObj(L, 1) as UIButtonColorExt;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // A fresh table is returned as the single result, and the dumped dictionary is empty
            // on every call.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIButtonColorExt", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Pushes true for a userdata without an objs entry or whose entry equals null, so Lua
            // can test a handle without the error the other callbacks raise.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIButtonColorExt)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_tweenTargets); LuaDLL.lua_setfield(L, -2, "get_tweenTargets");
            LuaDLL.lua_pushstdcallcfunction(L, set_tweenTargets); LuaDLL.lua_setfield(L, -2, "set_tweenTargets");
            LuaDLL.lua_pushstdcallcfunction(L, get_defaultColor); LuaDLL.lua_setfield(L, -2, "get_defaultColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_defaultColor); LuaDLL.lua_setfield(L, -2, "set_defaultColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_hover); LuaDLL.lua_setfield(L, -2, "get_hover");
            LuaDLL.lua_pushstdcallcfunction(L, set_hover); LuaDLL.lua_setfield(L, -2, "set_hover");
            LuaDLL.lua_pushstdcallcfunction(L, get_pressed); LuaDLL.lua_setfield(L, -2, "get_pressed");
            LuaDLL.lua_pushstdcallcfunction(L, set_pressed); LuaDLL.lua_setfield(L, -2, "set_pressed");
            LuaDLL.lua_pushstdcallcfunction(L, get_duration); LuaDLL.lua_setfield(L, -2, "get_duration");
            LuaDLL.lua_pushstdcallcfunction(L, set_duration); LuaDLL.lua_setfield(L, -2, "set_duration");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Copies the method table: one copy goes to the mtUIButtonColorExt global, the other
            // becomes __index of the proxy table, and the pop at the end removes it.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIButtonColorExt");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIButtonColorExt");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIButtonColorExt");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // mtpMonoBehaviour becomes the metatable of the method table, so unknown keys are
            // looked up through the MonoBehaviour chain.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIButtonColorExt");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The three pushes at -4 copy the method table, the name table and the empty table, in
            // that order, as createcstable's arguments.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The table passed third to createcstable becomes the metatable of the
            // name/__gc/__towatch table, which is then stored as the global UIButtonColorExt.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIButtonColorExt");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
