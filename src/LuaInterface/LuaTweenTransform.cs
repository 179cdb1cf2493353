/*
 * Exposes TweenTransform to Lua as C callbacks that read arguments from the Lua stack and report
 * one result. Begin and BeginEx build a tween through TweenTransform.Begin and push it with
 * LuaStatic.addGameObject2Lua. Register publishes the method table as mtTweenTransform, with
 * mtpTweenTransform wrapping it through __index. SetMtLink runs afterwards: it links that table to
 * mtpUITweener and creates the global TweenTransform.
 */
using System;
using System.Collections.Generic;
 using UnityEngine;

namespace LuaInterface
{
    public class LuaTweenTransform
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, so get_isnil reads the shared
        /// map keyed by userdata address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Begin(IntPtr L)
        {
            GameObject go = null;
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                go = (UnityEngine.GameObject)Funcs.GetObj(L, 1);
            }
            else
            {
                go = null;
            }
            float duration = 0;
            // lua_tonumber gives 0 when argument 2 is absent or not numeric, so the tween gets a
            // zero duration.
            duration = (float)LuaDLL.lua_tonumber(L, 2);
            Transform from = null;
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                from = (UnityEngine.Transform)Funcs.GetObj(L, 3);
            }
            else
            {
                from = null;
            }

            TweenTransform tween = TweenTransform.Begin(go, duration, from);
            // The pushed type name defaults to the tween's runtime type name. A string in argument
            // 4 replaces it, and so does a number, because lua_isstring accepts numbers too. For
            // example, passing "UITweener" pushes the tween under that name instead of
            // "TweenTransform".
            var sTypeName = (tween != null) ? tween.GetType().Name : string.Empty;
            if (LuaDLL.lua_isstring(L, 4))
            {
                sTypeName = LuaDLL.lua_tostring(L, 4);
            }

            if (tween == null)
            {
                LuaStatic.addGameObject2Lua(L, null,string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, tween, sTypeName);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int BeginEx(IntPtr L)
        {
            GameObject go = null;
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                go = (UnityEngine.GameObject)Funcs.GetObj(L, 1);
            }
            else
            {
                go = null;
            }
            float duration = 0;
            duration = (float)LuaDLL.lua_tonumber(L, 2);
            Transform from = null;
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                from = (UnityEngine.Transform)Funcs.GetObj(L, 3);
            }
            else
            {
                from = null;
            }
            Transform to = null;
            if (!LuaDLL.lua_isnoneornil(L, 4))
            {
                to = (UnityEngine.Transform)Funcs.GetObj(L, 4);
            }
            else
            {
                to = null;
            }

            // Same as Begin, except that argument 4 is the target Transform and the type-name
            // override moves to argument 5.
            TweenTransform tween = TweenTransform.Begin(go, duration, from, to);
            var sTypeName = (tween != null) ? tween.GetType().Name : string.Empty;
            if (LuaDLL.lua_isstring(L, 5))
            {
                sTypeName = LuaDLL.lua_tostring(L, 5);
            }

            if (tween == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, tween, sTypeName);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int __towatch(IntPtr L)
        {
            TweenTransform obj = Funcs.GetObj(L, 1) as TweenTransform;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Each call passes a fresh, empty map and depth 0 to LuaDump.DumpValue, with the new
            // table on top of the stack.
            Dictionary<object, bool> nloop = new Dictionary<object, bool>();

            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "TweenTransform", 0, nloop);

            return 1;

        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_isnil(IntPtr L)
        {

            IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            TweenTransform obj = null;
            object tmpObj = null;
            // The key is the address of the userdata in argument 1. A missing entry and a null
            // entry both push true. The entry is cast, so it must be a TweenTransform or null.
            if (objs.TryGetValue(ptr.ToInt64(), out tmpObj))
            {
                obj = (TweenTransform)tmpObj;
                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // The method table T stays on the stack while each setfield(-2) pops one function into
            // it.
            LuaDLL.lua_newtable(L);


            LuaDLL.lua_pushstdcallcfunction(L, Begin);
            LuaDLL.lua_setfield(L, -2, "Begin");
            LuaDLL.lua_pushstdcallcfunction(L, BeginEx);
            LuaDLL.lua_setfield(L, -2, "BeginEx");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");


            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTweenTransform");


            // Builds a table P with P.__index = T and publishes it as mtpTweenTransform. The pop
            // then removes T, so the stack ends as it began.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTweenTransform");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Sets mtpUITweener as the metatable of mtTweenTransform, so keys missing there are
            // looked up through mtpUITweener. If that global is unset, nil is used and no link is
            // made.
            LuaDLL.lua_getglobal(L, "mtTweenTransform");
            LuaDLL.lua_getglobal(L, "mtpUITweener");
            LuaDLL.lua_setmetatable(L, -2);


            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstring(L, "TweenTransform");
            LuaDLL.lua_setfield(L, -2, "name");


            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");


            // With the stack at T, M, C, f, each pushvalue(-4) copies the value three below the
            // top. This calls createcstable(T, M, C) and discards its results.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // C becomes M's metatable, M becomes the global TweenTransform, and the pop removes T.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "TweenTransform");
            LuaDLL.lua_pop(L, 1);

        }

    }

}
