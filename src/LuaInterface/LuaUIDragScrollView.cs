/*
 * Exposes the scrollView reference of a UIDragScrollView to Lua as a getter/setter pair, plus the
 * nil test, unbind and the __towatch dump. Register builds and publishes the method table as
 * mtUIDragScrollView, and as the __index of mtpUIDragScrollView. SetMtLink must come after, since
 * it reads that global back to link it under mtpMonoBehaviour and to create the global
 * UIDragScrollView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIDragScrollView: method table mtUIDragScrollView (accessors get_/set_, methods, get_isnil, unbind) and the global "UIDragScrollView".
    /// </summary>
    public class LuaUIDragScrollView
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scrollView(IntPtr L)
        {
            UIDragScrollView obj = Funcs.GetObj(L, 1) as UIDragScrollView;
            // Raises a Lua error when slot 1 holds no UIDragScrollView, including when it holds a
            // component of another type.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unity's == makes a destroyed UIScrollView count as null, so Lua gets nil for it.
            if (obj.scrollView == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.scrollView, "UIScrollView");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scrollView(IntPtr L)
        {
            UIDragScrollView obj = Funcs.GetObj(L, 1) as UIDragScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 must hold a UIScrollView; any other object makes the direct cast throw.
            obj.scrollView = (UIScrollView)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIDragScrollView obj = Funcs.GetObj(L, 1) as UIDragScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The dump starts from an empty bookkeeping dictionary and a new table at depth 0; the
            // function returns the top stack value.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIDragScrollView", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Addresses not in objs report true, so a userdata never registered there reads as
            // nil.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIDragScrollView)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_scrollView); LuaDLL.lua_setfield(L, -2, "get_scrollView");
            LuaDLL.lua_pushstdcallcfunction(L, set_scrollView); LuaDLL.lua_setfield(L, -2, "set_scrollView");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal consumes the copy, leaving the original to be linked as the __index of the
            // mtp table and popped at the end.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIDragScrollView");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIDragScrollView");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIDragScrollView");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIDragScrollView");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Passes the method table, the named table and the fresh table to createcstable; each
            // pushvalue(-4) lands on the next of them because the previous push moved the stack by
            // one.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIDragScrollView");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
