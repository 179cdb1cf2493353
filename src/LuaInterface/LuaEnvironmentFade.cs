/*
 * Exposes the fields of `EnvironmentFade` objects to Lua as C callbacks that follow the Lua
 * C-function contract: argument 1 is the wrapped object, and the return value is the count of
 * results pushed. Each accessor resolves its target through `Funcs.GetObj` and raises a Lua error
 * with a traceback when that yields no `EnvironmentFade`. `Register` collects the accessors into a
 * table published as `mtEnvironmentFade`, plus a `mtpEnvironmentFade` table whose `__index` points
 * at it. `SetMtLink` reads `mtEnvironmentFade` back from the globals, so `Register` has to run
 * before it.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LuaEnvironmentFade
    {
        /// <summary>
        /// The same dictionary instance as `LuaStatic.objs`, not a copy, so entries added elsewhere
        /// are visible here; `get_isnil` keys it by the userdata pointer of argument 1 widened to
        /// 64 bits.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_duration(IntPtr L)
        {
            // The `as` cast yields null both when nothing is found and when the object is another
            // type, so both cases take the error branch below.
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                // Every accessor shares this guard: the traceback carries the "nullobj call"
                // message and `lua_error` turns it into a Lua error for the calling script.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The float is widened to a Lua number, so 1.5f reaches Lua as 1.5.
            LuaDLL.lua_pushnumber(L, obj.duration);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_duration(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // `lua_tonumber` gives 0 for a value that is not a number or numeric string, so
            // `set_duration(obj, "x")` stores 0; the double is then narrowed to float. Setters
            // push nothing and return 0.
            obj.duration = (float) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_destFogColor(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // `Color` is a struct, so it is boxed here and handed over with the type name "Color"
            // for the Lua side to wrap.
            LuaStatic.addGameObject2Lua(L, obj.destFogColor, "Color");
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_destFogColor(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // An absent or nil second argument resets the colour instead of failing; any other
            // value must unbox to a `Color` for the cast to succeed.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.destFogColor = (Color) Funcs.GetObj(L, 2);
            }
            else
            {
                // `new Color()` has every channel at 0, which is transparent black.
                obj.destFogColor = new Color();
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_destFogStartDist(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.destFogStartDist);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_destFogStartDist(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stored as given with no range or ordering check against `destFogEndDist`; a
            // non-numeric argument becomes 0.
            obj.destFogStartDist = (float) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_destFogEndDist(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.destFogEndDist);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_destFogEndDist(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same conversion as the start distance; for example 120 stays 120f and nil becomes 0.
            obj.destFogEndDist = (float) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_destPPThreshhold(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The post-processing accessors below repeat the float pattern: push on get,
            // `lua_tonumber` narrowed to float on set.
            LuaDLL.lua_pushnumber(L, obj.destPPThreshhold);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_destPPThreshhold(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // No clamping is done, so negative or very large thresholds pass straight through.
            obj.destPPThreshhold = (float) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_destPPIntensity(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.destPPIntensity);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_destPPIntensity(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A double beyond float range becomes infinity when cast to float.
            obj.destPPIntensity = (float) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_destPPBlurSize(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.destPPBlurSize);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_destPPBlurSize(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Blur size is stored as a float even when Lua passes an integer such as 3.
            obj.destPPBlurSize = (float) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_destPPScreenFilter(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, obj.destPPScreenFilter);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_destPPScreenFilter(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Last of the float setters; like the others it returns 0 because nothing is pushed.
            obj.destPPScreenFilter = (float) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        /// <summary>
        /// Metamethod placed under `__towatch` by `SetMtLink` to produce an inspectable dump of the
        /// object.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            EnvironmentFade obj = Funcs.GetObj(L, 1) as EnvironmentFade;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh `loopDict` is created per call and passed to `DumpValue`, so no state
            // carries over between dumps.
            Dictionary<object, bool> loopDict = new Dictionary<object, bool>();
            // The table created here is the single value this function returns to Lua, with
            // `DumpValue` given the object, the name "EnvironmentFade" and a starting 0.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "EnvironmentFade", 0, loopDict);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Unlike the other accessors this never raises: it reads the raw userdata pointer and
            // checks the shared `objs` map directly.
            IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            EnvironmentFade fade = null;
            object obj;
            // `true` is pushed when the pointer has no entry or the entry is null. An entry of a
            // type other than `EnvironmentFade` would make the cast throw.
            if (objs.TryGetValue(ptr.ToInt64(), out obj))
            {
                fade = (EnvironmentFade) obj;
                LuaDLL.lua_pushboolean(L, fade == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // Builds table T with T at -1. Each push/`lua_setfield(-2)` pair stores one function
            // in T and pops it, leaving T on top again.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_duration);
            LuaDLL.lua_setfield(L, -2, "get_duration");
            LuaDLL.lua_pushstdcallcfunction(L, set_duration);
            LuaDLL.lua_setfield(L, -2, "set_duration");
            LuaDLL.lua_pushstdcallcfunction(L, get_destFogColor);
            LuaDLL.lua_setfield(L, -2, "get_destFogColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_destFogColor);
            LuaDLL.lua_setfield(L, -2, "set_destFogColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_destFogStartDist);
            LuaDLL.lua_setfield(L, -2, "get_destFogStartDist");
            LuaDLL.lua_pushstdcallcfunction(L, set_destFogStartDist);
            LuaDLL.lua_setfield(L, -2, "set_destFogStartDist");
            LuaDLL.lua_pushstdcallcfunction(L, get_destFogEndDist);
            LuaDLL.lua_setfield(L, -2, "get_destFogEndDist");
            LuaDLL.lua_pushstdcallcfunction(L, set_destFogEndDist);
            LuaDLL.lua_setfield(L, -2, "set_destFogEndDist");
            LuaDLL.lua_pushstdcallcfunction(L, get_destPPThreshhold);
            LuaDLL.lua_setfield(L, -2, "get_destPPThreshhold");
            LuaDLL.lua_pushstdcallcfunction(L, set_destPPThreshhold);
            LuaDLL.lua_setfield(L, -2, "set_destPPThreshhold");
            LuaDLL.lua_pushstdcallcfunction(L, get_destPPIntensity);
            LuaDLL.lua_setfield(L, -2, "get_destPPIntensity");
            LuaDLL.lua_pushstdcallcfunction(L, set_destPPIntensity);
            LuaDLL.lua_setfield(L, -2, "set_destPPIntensity");
            LuaDLL.lua_pushstdcallcfunction(L, get_destPPBlurSize);
            LuaDLL.lua_setfield(L, -2, "get_destPPBlurSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_destPPBlurSize);
            LuaDLL.lua_setfield(L, -2, "set_destPPBlurSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_destPPScreenFilter);
            LuaDLL.lua_setfield(L, -2, "get_destPPScreenFilter");
            LuaDLL.lua_pushstdcallcfunction(L, set_destPPScreenFilter);
            LuaDLL.lua_setfield(L, -2, "set_destPPScreenFilter");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // "unbind" maps to `LuaStatic.removeGameObjectFrameCache` rather than a function of
            // this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy of T is consumed by `lua_setglobal`, so T itself stays on the stack for the
            // next step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtEnvironmentFade");
            // Stack is T, P. `lua_pushvalue(-2)` copies T so `P.__index = T`; `lua_setglobal` pops
            // P as `mtpEnvironmentFade`, and the final pop removes T, leaving the stack as it was
            // on entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpEnvironmentFade");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Sets T's metatable to `mtpMonoBehaviour`, so keys missing from T are resolved
            // through that table's `__index`; `lua_setmetatable` pops it, leaving T.
            LuaDLL.lua_getglobal(L, "mtEnvironmentFade");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // New table N gets `name`, `__gc` (`LuaStatic.GameObjectGC`) and `__towatch`; each
            // `lua_setfield(-2)` pops its value.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "EnvironmentFade");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack is T, N, C, F after fetching `createcstable`. Each `lua_pushvalue(-4)` reaches
            // three slots back, so the three pushes copy T, N and C in order, and the call is
            // `createcstable(T, N, C)` with no results kept.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // With the stack back at T, N, C, this pops C and makes it N's metatable; N then
            // becomes the global `EnvironmentFade`, and the final pop drops T.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "EnvironmentFade");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
