/*
 * Exposes TweenVolume to Lua through accessors for audioSource and value, the Begin factory, the
 * two SetXToCurrentValue calls, a dump hook and a nil test. Each instance method takes the tween
 * as argument 1 and raises a Lua error when it is absent or of another type. Register builds the
 * method table and its __index wrapper. SetMtLink, run afterwards, chains the table to
 * mtpUITweener and creates the global TweenVolume.
 */
using System;
using System.Collections.Generic;
 using UnityEngine;

namespace LuaInterface
{
    public class LuaTweenVolume
    {
        /// <summary>
        /// An alias of LuaStatic.objs, not a copy.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_audioSource(IntPtr L)
        {
            // The as-cast yields null for a wrong type as well as for a missing object, so both
            // take the error path.
            TweenVolume obj = Funcs.GetObj(L, 1) as TweenVolume;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A null audioSource is still pushed, with an empty name, so the getter returns one
            // value either way.
            if (obj.audioSource == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                // Passes the fixed name "AudioSource" rather than the component's runtime type
                // name.
                LuaStatic.addGameObject2Lua(L, obj.audioSource, "AudioSource");
            }
            return 1;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_value(IntPtr L)
        {
            TweenVolume obj = Funcs.GetObj(L, 1) as TweenVolume;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // value goes out as a Lua number and comes back through a float cast in set_value. For
            // example, setting 0.1 reads back as about 0.100000001.
            LuaDLL.lua_pushnumber(L, obj.value);
            return 1;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_value(IntPtr L)
        {
            TweenVolume obj = Funcs.GetObj(L, 1) as TweenVolume;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A non-numeric argument 2 reads as 0, so value becomes 0. Setters push nothing and
            // report zero results.
            obj.value = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;

        }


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
            duration = (float)LuaDLL.lua_tonumber(L, 2);
            float volume = 0;
            // Both numbers read as 0 when absent; for example, Begin(go) calls
            // TweenVolume.Begin(go, 0, 0).
            volume = (float)LuaDLL.lua_tonumber(L, 3);

            TweenVolume tween = TweenVolume.Begin(go, duration, volume);

            var sTypeName = (tween != null) ? tween.GetType().Name : string.Empty;
            // A string or number in argument 4 overrides the runtime type name used to push the
            // tween.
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
        public static int SetStartToCurrentValue(IntPtr L)
        {
            TweenVolume obj = Funcs.GetObj(L, 1) as TweenVolume;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Acts on the tween in argument 1 and returns no results to Lua.
            obj.SetStartToCurrentValue();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetEndToCurrentValue(IntPtr L)
        {
            TweenVolume obj = Funcs.GetObj(L, 1) as TweenVolume;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            obj.SetEndToCurrentValue();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int __towatch(IntPtr L)
        {
            TweenVolume obj = Funcs.GetObj(L, 1) as TweenVolume;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> nloop = new Dictionary<object, bool>();

            LuaDLL.lua_newtable(L);
            // Fills the table just created; nloop starts empty on each call.
            LuaDump.DumpValue(L, obj, "TweenVolume", 0, nloop);

            return 1;

        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_isnil(IntPtr L)
        {

            IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            TweenVolume obj = null;
            object tmpObj = null;
            // Uses the userdata address of argument 1 as the key into objs. A missing entry and a
            // null entry both report true.
            if (objs.TryGetValue(ptr.ToInt64(), out tmpObj))
            {
                obj = (TweenVolume)tmpObj;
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
            // Accessors are stored under their get_/set_ names, and unbind maps to
            // LuaStatic.removeGameObjectFrameCache.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_audioSource);
            LuaDLL.lua_setfield(L, -2, "get_audioSource");
            LuaDLL.lua_pushstdcallcfunction(L, get_value);
            LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value);
            LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, Begin);
            LuaDLL.lua_setfield(L, -2, "Begin");
            LuaDLL.lua_pushstdcallcfunction(L, SetStartToCurrentValue);
            LuaDLL.lua_setfield(L, -2, "SetStartToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, SetEndToCurrentValue);
            LuaDLL.lua_setfield(L, -2, "SetEndToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");


            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTweenVolume");


            // mtpTweenVolume's __index is the method table, so a value given it as metatable finds
            // these functions.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTweenVolume");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtTweenVolume");
            // Reads mtTweenVolume, so this needs Register to have run first. mtpUITweener must
            // already exist for the link to be made.
            LuaDLL.lua_getglobal(L, "mtpUITweener");
            LuaDLL.lua_setmetatable(L, -2);


            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstring(L, "TweenVolume");
            LuaDLL.lua_setfield(L, -2, "name");


            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");


            LuaDLL.lua_newtable(L);
            // The stack here is method table, M, C, createcstable. The three pushvalue(-4) calls
            // pass the method table, M and C as its arguments.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // C becomes M's metatable, M is published as the global TweenVolume, and the method
            // table is popped.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "TweenVolume");
            LuaDLL.lua_pop(L, 1);

        }

    }

}
