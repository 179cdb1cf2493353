/*
 * Gives Lua scripts read and write access to a TweenScale's fields, and calls to its methods,
 * through static callbacks that read arguments from the Lua stack and push results back. Instance
 * callbacks take the object at stack index 1 and raise a Lua error when it does not resolve to a
 * TweenScale. Register builds the callback table and its __index wrapper as globals. SetMtLink
 * must run after it, chaining that table under mtpUITweener and publishing the global TweenScale.
 * get_isnil answers from the shared objs dictionary instead of using the guard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for TweenScale: method table mtTweenScale (accessors get_/set_, methods, get_isnil, unbind) and the global "TweenScale".
    /// </summary>
    public class LuaTweenScale
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs; get_isnil keys it by a userdata address
        /// converted to long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_from(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            // An as-cast yields null both for nil and for an object of another type, and either
            // way the call becomes a Lua error with a traceback tagged nullobj call. Every
            // instance callback here starts with this guard, and getters return 1 for the one
            // value they push.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.from);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_from(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.from = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_to(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.to);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_to(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.to = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_updateTable(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.updateTable);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_updateTable(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies: nil and false give false, and anything else, 0 included,
            // gives true, so omitting the argument clears updateTable.
            obj.updateTable = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cachedTransform(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null reference is pushed as nil; otherwise the object is wrapped under the Lua
            // type name Transform.
            if (obj.cachedTransform == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.cachedTransform, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cachedTransform(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This is a direct cast, unlike the as-cast on argument 1, so an object of another
            // type throws InvalidCastException instead of turning into null.
            obj.cachedTransform = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.value);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_value(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.value = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        /// <summary>
        /// Static binding with no instance argument, so the GameObject, float and Vector3 sit at
        /// indices 1 to 3 and are passed to TweenScale.Begin in that order.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Begin(IntPtr L)
        {
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            // lua_tonumber gives 0 for a value that is neither a number nor a numeric string, so a
            // missing second argument arrives as 0f; the double is narrowed to float.
            float a2 = (float)LuaDLL.lua_tonumber(L, 2);
            Vector3 a3 = LuaStatic.ReadVector3FromLua(L, 3);
            TweenScale r = TweenScale.Begin(a1, a2, a3);
            // An optional fourth argument names the Lua type for the wrapper: Begin(go, 0.5, v,
            // "MyScale") wraps the result as MyScale, and without it the name is TweenScale.
            // lua_isstring also accepts numbers, which lua_tostring turns into text.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "TweenScale");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetStartToCurrentValue(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.SetStartToCurrentValue();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetEndToCurrentValue(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.SetEndToCurrentValue();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            TweenScale obj = Funcs.GetObj(L, 1) as TweenScale;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dictionary is made per call, so nothing DumpValue records in it carries over;
            // the value returned is whatever sits on top of the stack after DumpValue.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "TweenScale", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // There is no guard here: argument 1 is read as raw userdata and its address looked
            // up, and an address absent from objs reports true. The cast makes == resolve to
            // TweenScale's operator rather than the reference comparison object would use.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (TweenScale)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Leaves the stack as it found it: a pushvalue copy of the callback table becomes global
        /// mtTweenScale, a second table whose __index is that table becomes mtpTweenScale, and the
        /// last pop drops the original.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_from); LuaDLL.lua_setfield(L, -2, "get_from");
            LuaDLL.lua_pushstdcallcfunction(L, set_from); LuaDLL.lua_setfield(L, -2, "set_from");
            LuaDLL.lua_pushstdcallcfunction(L, get_to); LuaDLL.lua_setfield(L, -2, "get_to");
            LuaDLL.lua_pushstdcallcfunction(L, set_to); LuaDLL.lua_setfield(L, -2, "set_to");
            LuaDLL.lua_pushstdcallcfunction(L, get_updateTable); LuaDLL.lua_setfield(L, -2, "get_updateTable");
            LuaDLL.lua_pushstdcallcfunction(L, set_updateTable); LuaDLL.lua_setfield(L, -2, "set_updateTable");
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedTransform); LuaDLL.lua_setfield(L, -2, "get_cachedTransform");
            LuaDLL.lua_pushstdcallcfunction(L, set_cachedTransform); LuaDLL.lua_setfield(L, -2, "set_cachedTransform");
            LuaDLL.lua_pushstdcallcfunction(L, get_value); LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value); LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, Begin); LuaDLL.lua_setfield(L, -2, "Begin");
            LuaDLL.lua_pushstdcallcfunction(L, SetStartToCurrentValue); LuaDLL.lua_setfield(L, -2, "SetStartToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, SetEndToCurrentValue); LuaDLL.lua_setfield(L, -2, "SetEndToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is not a TweenScale member; it maps to LuaStatic.removeGameObjectFrameCache.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTweenScale");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTweenScale");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtTweenScale");
            LuaDLL.lua_getglobal(L, "mtpUITweener");
            // The stack holds [mtTweenScale, mtpUITweener]; this pops the second and makes it the
            // metatable of the first, so keys missing from mtTweenScale are looked up through its
            // __index. The parent's Register must already have run, otherwise nil is fetched and
            // no chain forms.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "TweenScale");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Call the tables mt (mtTweenScale), meta (holding name, __gc and __towatch) and cls
            // (the empty one). With [mt, meta, cls, createcstable] on the stack, each pushvalue at
            // -4 copies the next element down, so the call is createcstable(mt, meta, cls). pcall
            // then pops the function and all three arguments and keeps no results.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops cls and sets it as the metatable of meta. setglobal then publishes meta as
            // TweenScale, and the final pop removes mt, leaving the stack balanced.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "TweenScale");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
