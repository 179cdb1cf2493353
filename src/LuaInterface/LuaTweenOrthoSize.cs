/*
 * Exposes a TweenOrthoSize component to Lua. Each callback looks up the component in stack slot 1
 * and raises a Lua error with a "nullobj call" traceback if it is absent. The callback then
 * converts a float field to or from a Lua number, pushes the cached camera, or forwards a call.
 * There is no Begin entry. SetMtLink relies on Register having run and on mtpUITweener already
 * existing, so that keys missing here are looked up there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for TweenOrthoSize: method table mtTweenOrthoSize (accessors get_/set_, methods, get_isnil, unbind) and the global "TweenOrthoSize".
    /// </summary>
    public class LuaTweenOrthoSize
    {
        /// <summary>
        /// This refers to the one registry in LuaStatic.objs, keyed by userdata pointers as Int64.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_from(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            // The as-cast returns null for an absent object and for one of another type alike.
            // Both raise a Lua error here instead of failing on the field access.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.from);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_from(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.from = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_to(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The float is widened to double on the way out, so 0.1f appears in Lua as
            // 0.100000001490116.
            LuaDLL.lua_pushnumber(L, obj.to);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_to(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A nil or non-numeric argument becomes 0 through lua_tonumber. The double is narrowed
            // to float, so digits past about seven significant ones are lost.
            obj.to = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cachedCamera(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null cachedCamera is pushed as nil. No set_cachedCamera is registered, so the
            // field is read-only from Lua.
            if (obj.cachedCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.cachedCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_orthoSize(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.orthoSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_orthoSize(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.orthoSize = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.value);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_value(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.value = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetStartToCurrentValue(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.SetStartToCurrentValue();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetEndToCurrentValue(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.SetEndToCurrentValue();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            TweenOrthoSize obj = Funcs.GetObj(L, 1) as TweenOrthoSize;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary each call keeps earlier dumps from affecting this one. DumpValue
            // works with the table pushed next, and the stack top is returned.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "TweenOrthoSize", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The userdata pointer from slot 1 is looked up in objs. A found entry is compared
            // with null after the cast to TweenOrthoSize, so that type's == operator decides. An
            // absent pointer yields true, and an entry of another type throws at the cast.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (TweenOrthoSize)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The stack is unchanged overall. The method table is stored as mtTweenOrthoSize
            // through a duplicate, set as __index of a proxy stored as mtpTweenOrthoSize, then
            // popped.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_from); LuaDLL.lua_setfield(L, -2, "get_from");
            LuaDLL.lua_pushstdcallcfunction(L, set_from); LuaDLL.lua_setfield(L, -2, "set_from");
            LuaDLL.lua_pushstdcallcfunction(L, get_to); LuaDLL.lua_setfield(L, -2, "get_to");
            LuaDLL.lua_pushstdcallcfunction(L, set_to); LuaDLL.lua_setfield(L, -2, "set_to");
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedCamera); LuaDLL.lua_setfield(L, -2, "get_cachedCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_orthoSize); LuaDLL.lua_setfield(L, -2, "get_orthoSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_orthoSize); LuaDLL.lua_setfield(L, -2, "set_orthoSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_value); LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value); LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, SetStartToCurrentValue); LuaDLL.lua_setfield(L, -2, "SetStartToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, SetEndToCurrentValue); LuaDLL.lua_setfield(L, -2, "SetEndToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind forwards to LuaStatic.removeGameObjectFrameCache, the same handler every
            // tween binding here registers.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // This copy is what lua_setglobal consumes, so the method table remains for the proxy
            // below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTweenOrthoSize");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTweenOrthoSize");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Register must have created mtTweenOrthoSize. mtpUITweener, set here as its
            // metatable, supplies keys that the table itself lacks.
            LuaDLL.lua_getglobal(L, "mtTweenOrthoSize");
            LuaDLL.lua_getglobal(L, "mtpUITweener");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "TweenOrthoSize");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // Because each push shifts indices, the three pushvalue(-4) calls copy the method
            // table, the name/__gc/__towatch table and the empty table, in that order, as
            // createcstable's arguments. After pcall, the empty table becomes the middle table's
            // metatable, and the middle table is stored as the global TweenOrthoSize.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "TweenOrthoSize");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
