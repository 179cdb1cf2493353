/*
 * Exposes UIParticle's mModel and modelGameObject fields, the read-only IsLayerChanglable and
 * OnChangeGameObj to Lua as static callbacks. Each instance callback reads its receiver from stack
 * slot 1. Register stores the callbacks in the global method table mtUIParticle and creates
 * mtpUIParticle, whose __index points at that table. SetMtLink reads mtUIParticle back by name, so
 * it must run after Register, and it also needs the mtpUIWidget global to be set already; it
 * chains the tables and builds the global UIParticle table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIParticle: method table mtUIParticle (accessors get_/set_, methods, get_isnil, unbind) and the global "UIParticle".
    /// </summary>
    public class LuaUIParticle
    {
        /// <summary>
        /// This refers to the same dictionary object as LuaStatic.objs, so get_isnil sees entries
        /// added elsewhere; the key is a Lua userdata address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mModel(IntPtr L)
        {
            UIParticle obj = Funcs.GetObj(L, 1) as UIParticle;
            // The as-cast yields null for a missing receiver or one of another type, and that case
            // becomes a Lua error with a traceback instead of a dereference of null.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.mModel == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.mModel, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mModel(IntPtr L)
        {
            UIParticle obj = Funcs.GetObj(L, 1) as UIParticle;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // GetObj's result is hard-cast, so null passes through and clears mModel. An object of
            // another type throws InvalidCastException; set_modelGameObject behaves the same.
            obj.mModel = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_modelGameObject(IntPtr L)
        {
            UIParticle obj = Funcs.GetObj(L, 1) as UIParticle;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.modelGameObject == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.modelGameObject, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_modelGameObject(IntPtr L)
        {
            UIParticle obj = Funcs.GetObj(L, 1) as UIParticle;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.modelGameObject = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsLayerChanglable(IntPtr L)
        {
            UIParticle obj = Funcs.GetObj(L, 1) as UIParticle;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.IsLayerChanglable);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OnChangeGameObj(IntPtr L)
        {
            UIParticle obj = Funcs.GetObj(L, 1) as UIParticle;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.OnChangeGameObj();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIParticle obj = Funcs.GetObj(L, 1) as UIParticle;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIParticle", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The userdata's address is the key. An address missing from objs reports true, as
            // does a stored object that compares equal to null after the cast.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIParticle)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_mModel); LuaDLL.lua_setfield(L, -2, "get_mModel");
            LuaDLL.lua_pushstdcallcfunction(L, set_mModel); LuaDLL.lua_setfield(L, -2, "set_mModel");
            LuaDLL.lua_pushstdcallcfunction(L, get_modelGameObject); LuaDLL.lua_setfield(L, -2, "get_modelGameObject");
            LuaDLL.lua_pushstdcallcfunction(L, set_modelGameObject); LuaDLL.lua_setfield(L, -2, "set_modelGameObject");
            LuaDLL.lua_pushstdcallcfunction(L, get_IsLayerChanglable); LuaDLL.lua_setfield(L, -2, "get_IsLayerChanglable");
            LuaDLL.lua_pushstdcallcfunction(L, OnChangeGameObj); LuaDLL.lua_setfield(L, -2, "OnChangeGameObj");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Stack trace: the method table T is at -1. The copy made here is consumed by
            // setglobal, so T stays on the stack; the new table then gets __index = T and is
            // stored as mtpUIParticle, and the final pop drops T, leaving the stack as it was on
            // entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIParticle");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIParticle");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // mtpUIWidget becomes the metatable of mtUIParticle, so keys missing from these
            // callbacks are looked up through mtpUIWidget's __index.
            LuaDLL.lua_getglobal(L, "mtUIParticle");
            LuaDLL.lua_getglobal(L, "mtpUIWidget");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIParticle");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // Stack is T, M (name, __gc, __towatch), G, createcstable. Each pushvalue(L, -4)
            // reaches the next of the three because the previous push moved the top, so pcall runs
            // createcstable(T, M, G) with no results kept. G then becomes M's metatable, M is
            // published as UIParticle, and T is popped.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIParticle");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
