/*
 * Lets Lua read and write the fields of a UIDragResize instance: the target widget, the pivot enum
 * and four integer size limits. Every instance accessor takes the component in slot 1 and raises a
 * Lua error with a "nullobj call" traceback when that slot does not hold a UIDragResize; setters
 * read the new value from slot 2. Register publishes the method table as mtUIDragResize and as the
 * __index of mtpUIDragResize. SetMtLink, called afterwards, links the method table to
 * mtpMonoBehaviour and installs the global UIDragResize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIDragResize: method table mtUIDragResize (accessors get_/set_, methods, get_isnil, unbind) and the global "UIDragResize".
    /// </summary>
    public class LuaUIDragResize
    {
        /// <summary>
        /// Same instance as LuaStatic.objs; only get_isnil reads it here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null or destroyed UIWidget, under UnityEngine.Object equality, comes back as nil;
            // otherwise it is pushed under the type name "UIWidget".
            if (obj.target == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.target, "UIWidget");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A value in slot 2 that is not a UIWidget makes the direct cast throw rather than
            // raise a Lua error.
            obj.target = (UIWidget)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pivot(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Pivot crosses to Lua as its underlying integer.
            LuaDLL.lua_pushinteger(L, (int)obj.pivot);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pivot(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // There is no range check on the cast: an integer with no named Pivot member is stored
            // unchanged, and a non-numeric argument becomes 0.
            obj.pivot = (UIWidget.Pivot)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minWidth(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.minWidth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_minWidth(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Stored as given: nothing here keeps minWidth at or below maxWidth, so setting
            // minWidth to 200 while maxWidth is 100 leaves both values as written.
            obj.minWidth = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minHeight(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.minHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_minHeight(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A non-numeric argument reads as 0 through lua_tointeger.
            obj.minHeight = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxWidth(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.maxWidth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maxWidth(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // As with the minimums, no ordering against minWidth is enforced at this layer.
            obj.maxWidth = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxHeight(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.maxHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maxHeight(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The same rule holds for height: maxHeight may be set below minHeight without
            // complaint.
            obj.maxHeight = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIDragResize obj = Funcs.GetObj(L, 1) as UIDragResize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Each watch call starts with an empty dictionary and an empty table, and returns the
            // one value on top after LuaDump.DumpValue runs from depth 0.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIDragResize", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Unknown userdata addresses report true; a tracked entry reports whether its
            // UIDragResize-typed reference equals null under that type's == operator.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIDragResize)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The new method table stays at -1 throughout, because each setfield at -2 pops the
            // function just pushed above it.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_target); LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target); LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_pivot); LuaDLL.lua_setfield(L, -2, "get_pivot");
            LuaDLL.lua_pushstdcallcfunction(L, set_pivot); LuaDLL.lua_setfield(L, -2, "set_pivot");
            LuaDLL.lua_pushstdcallcfunction(L, get_minWidth); LuaDLL.lua_setfield(L, -2, "get_minWidth");
            LuaDLL.lua_pushstdcallcfunction(L, set_minWidth); LuaDLL.lua_setfield(L, -2, "set_minWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_minHeight); LuaDLL.lua_setfield(L, -2, "get_minHeight");
            LuaDLL.lua_pushstdcallcfunction(L, set_minHeight); LuaDLL.lua_setfield(L, -2, "set_minHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_maxWidth); LuaDLL.lua_setfield(L, -2, "get_maxWidth");
            LuaDLL.lua_pushstdcallcfunction(L, set_maxWidth); LuaDLL.lua_setfield(L, -2, "set_maxWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_maxHeight); LuaDLL.lua_setfield(L, -2, "get_maxHeight");
            LuaDLL.lua_pushstdcallcfunction(L, set_maxHeight); LuaDLL.lua_setfield(L, -2, "set_maxHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Publishes the method table twice, directly as mtUIDragResize and as the __index of
            // the table stored in mtpUIDragResize; the closing pop balances the stack.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIDragResize");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIDragResize");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Depends on Register having set mtUIDragResize and on mtpMonoBehaviour being set; if
            // the latter is nil, the method table ends up with no metatable.
            LuaDLL.lua_getglobal(L, "mtUIDragResize");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIDragResize");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The three pushvalue(-4) calls copy the method table, the named table and the empty
            // table, in that order, as arguments to createcstable; the call leaves no results on
            // the stack.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The table handed to createcstable becomes the metatable of the named table, which is
            // then stored as the global UIDragResize; the last pop removes the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIDragResize");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
