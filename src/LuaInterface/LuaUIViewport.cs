/*
 * Exposes UIViewport instances to Lua through static callbacks that each take the wrapped object
 * at stack index 1, check it, and then either push one property value or store the value found at
 * index 2. Register gathers the callbacks into one table, publishes it as the global mtUIViewport,
 * and publishes a second table mtpUIViewport whose __index points at it. SetMtLink must run after
 * Register, and after mtpMonoBehaviour exists, to chain unresolved lookups into the MonoBehaviour
 * table and to build the global UIViewport table through the Lua function createcstable. Wrapped
 * objects are found through LuaStatic's shared objs dictionary, which get_isnil reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIViewport: method table mtUIViewport (accessors get_/set_, methods, get_isnil, unbind) and the global "UIViewport".
    /// </summary>
    public class LuaUIViewport
    {
        /// <summary>
        /// This is the same dictionary instance as LuaStatic.objs, not a copy. It is keyed by the
        /// address of a Lua userdata, and get_isnil looks instances up here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sourceCamera(IntPtr L)
        {
            // Index 1 is the self argument. When it does not resolve to a UIViewport, the call
            // raises a Lua error with a "nullobj call" traceback and never touches the property;
            // every callback below starts with the same check.
            UIViewport obj = Funcs.GetObj(L, 1) as UIViewport;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Exactly one value is pushed in either branch, which keeps the return count of 1
            // correct. A null camera reaches Lua as nil rather than as an empty wrapper.
            if (obj.sourceCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.sourceCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sourceCamera(IntPtr L)
        {
            UIViewport obj = Funcs.GetObj(L, 1) as UIViewport;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This is a direct cast, not "as". A nil argument therefore stores null, while an
            // object of another type throws InvalidCastException instead of silently clearing the
            // camera.
            obj.sourceCamera = (Camera)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_topLeft(IntPtr L)
        {
            UIViewport obj = Funcs.GetObj(L, 1) as UIViewport;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.topLeft == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.topLeft, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_topLeft(IntPtr L)
        {
            UIViewport obj = Funcs.GetObj(L, 1) as UIViewport;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.topLeft = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bottomRight(IntPtr L)
        {
            UIViewport obj = Funcs.GetObj(L, 1) as UIViewport;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.bottomRight == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.bottomRight, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bottomRight(IntPtr L)
        {
            UIViewport obj = Funcs.GetObj(L, 1) as UIViewport;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.bottomRight = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fullSize(IntPtr L)
        {
            UIViewport obj = Funcs.GetObj(L, 1) as UIViewport;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.fullSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fullSize(IntPtr L)
        {
            UIViewport obj = Funcs.GetObj(L, 1) as UIViewport;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber yields 0 for a value that is neither a number nor a numeric string, so
            // calling without an argument sets fullSize to 0. The double is narrowed to float, so
            // 0.1 is stored as 0.1f.
            obj.fullSize = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIViewport obj = Funcs.GetObj(L, 1) as UIViewport;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh, empty dictionary is created on every call, so nothing recorded during one
            // dump carries over to the next.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIViewport", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The key is the userdata's address. An unknown address counts as nil. For a known
            // one, the cast makes the comparison use UIViewport's own == operator rather than
            // plain reference equality.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIViewport)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_sourceCamera); LuaDLL.lua_setfield(L, -2, "get_sourceCamera");
            LuaDLL.lua_pushstdcallcfunction(L, set_sourceCamera); LuaDLL.lua_setfield(L, -2, "set_sourceCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_topLeft); LuaDLL.lua_setfield(L, -2, "get_topLeft");
            LuaDLL.lua_pushstdcallcfunction(L, set_topLeft); LuaDLL.lua_setfield(L, -2, "set_topLeft");
            LuaDLL.lua_pushstdcallcfunction(L, get_bottomRight); LuaDLL.lua_setfield(L, -2, "get_bottomRight");
            LuaDLL.lua_pushstdcallcfunction(L, set_bottomRight); LuaDLL.lua_setfield(L, -2, "set_bottomRight");
            LuaDLL.lua_pushstdcallcfunction(L, get_fullSize); LuaDLL.lua_setfield(L, -2, "get_fullSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_fullSize); LuaDLL.lua_setfield(L, -2, "set_fullSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by lua_setglobal, so the original method table stays on the
            // stack for the __index link below. The final pop then leaves the stack as it was on
            // entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIViewport");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIViewport");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIViewport");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // After this, any key missing from mtUIViewport is looked up through
            // mtpMonoBehaviour's __index. If that global is not yet set, nil is passed and the
            // metatable is cleared instead.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIViewport");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // The three pushes at -4 copy, in order, the method table, the table holding
            // name/__gc/__towatch, and the new empty table, because each push shifts the stack by
            // one. createcstable(mt, info, meta) runs with no results, so the stack returns to
            // those three tables.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // This pops the table createcstable filled and installs it as the metatable of the
            // info table. That info table then becomes the global UIViewport, and the last pop
            // drops the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIViewport");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
