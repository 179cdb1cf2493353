/*
 * Exposes UnityEngine.AnimationClip to Lua. It provides property accessors, the clip methods
 * AddEvent, ClearCurves, EnsureQuaternionContinuity and SetCurve, a constructor, a name getter and
 * a get_isnil check. Each callback resolves the clip in slot 1 through Funcs.GetObj and raises a
 * Lua error with a traceback when it is missing, destroyed or of another type. Register publishes
 * the callbacks as global mtAnimationClip with the proxy mtpAnimationClip. SetMtLink then chains
 * mtAnimationClip under mtpMotion and builds the global AnimationClip class table.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaAnimationClip
    {
        /// <summary>
        /// Alias of the shared LuaStatic.objs dictionary; get_isnil looks userdata addresses up in
        /// it directly.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /*基本方法和料属消息处理*/
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_frameRate(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            // This == is UnityEngine.Object's operator, so a clip destroyed on the Unity side
            // fails the check exactly like nil or a wrong type.
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // frameRate is in frames per second; the setter narrows Lua's double to float with a
            // cast.
            LuaDLL.lua_pushnumber(L, dt.frameRate);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_frameRate(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            dt.frameRate = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_length(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // length has no setter registered, so Lua can only read it.
            LuaDLL.lua_pushnumber(L, dt.length);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localBounds(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, dt.localBounds, "Bounds");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_localBounds(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A nil or missing slot 2 resets the bounds to new Bounds(), with zero center and
            // extents. Otherwise slot 2 must resolve to a Bounds, or the unboxing cast throws.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                dt.localBounds = (UnityEngine.Bounds)Funcs.GetObj(L, 2);
            }
            else
            {
                dt.localBounds = new UnityEngine.Bounds();
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_wrapMode(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // WrapMode crosses as its integer value; the setter casts any integer back without
            // checking it against the defined modes.
            LuaDLL.lua_pushinteger(L, (int)dt.wrapMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_wrapMode(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            dt.wrapMode = (UnityEngine.WrapMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /*基本方法和料属消息处理*/


        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddEvent(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.AnimationEvent evt = null;
            // A nil or missing slot 2 hands null to AnimationClip.AddEvent. Otherwise slot 2 must
            // resolve to an AnimationEvent, such as one built by the Lua AnimationEvent
            // constructor, or the cast throws.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                evt = (UnityEngine.AnimationEvent)Funcs.GetObj(L, 2); ;
            }
            else
            {
                evt = null;
            }

            dt.AddEvent(evt);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ClearCurves(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            dt.ClearCurves();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int EnsureQuaternionContinuity(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            dt.EnsureQuaternionContinuity();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetCurve(IntPtr L)
        {
            var dt = Funcs.GetObj(L, 1) as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Arguments follow Unity's SetCurve order: slot 2 is the relative path, slot 3 a
            // System.Type object, slot 4 the property name and slot 5 the curve. Only slots 3 and
            // 5 are nil-checked; the strings come straight from lua_tostring.
            string pChar = null;
            pChar = LuaDLL.lua_tostring(L, 2);
            System.Type pType = null;
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                pType = (Type)Funcs.GetObj(L, 3); ;
            }
            else
            {
                pType = null;
            }
            string pChar2 = null;
            pChar2 = LuaDLL.lua_tostring(L, 4);
            UnityEngine.AnimationCurve pAnimationCurve = null;
            if (!LuaDLL.lua_isnoneornil(L, 5))
            {
                pAnimationCurve = (UnityEngine.AnimationCurve)Funcs.GetObj(L, 5); ;
            }
            else
            {
                pAnimationCurve = null;
            }

            dt.SetCurve(pChar, pType, pChar2, pAnimationCurve);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AnimationClip(IntPtr L)
        {
            // Constructor callback: it ignores arguments and pushes a new empty clip under the
            // type name "AnimationClip".
            var dt = new UnityEngine.AnimationClip();
            LuaStatic.addGameObject2Lua(L, dt, "AnimationClip");
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            var ndt = Funcs.GetObj(L, 1);
            var dt = ndt as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> set = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, dt, "AnimationClip", 0, set);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Reads the userdata address in slot 1 and uses it, widened to long, as the key into
            // objs. A missing key pushes true. A present key pushes whether the stored clip equals
            // null under Unity's operator. For example, a clip destroyed after binding still has
            // its entry, yet get_isnil returns true.
            IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            UnityEngine.AnimationClip dt = null;
            object o = null;
            if (objs.TryGetValue(ptr.ToInt64(), out o))
            {
                dt = (UnityEngine.AnimationClip)o;
                LuaDLL.lua_pushboolean(L, dt == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_frameRate));
            LuaDLL.lua_setfield(L, -2, "get_frameRate");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_frameRate));
            LuaDLL.lua_setfield(L, -2, "set_frameRate");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_length));
            LuaDLL.lua_setfield(L, -2, "get_length");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_localBounds));
            LuaDLL.lua_setfield(L, -2, "get_localBounds");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_localBounds));
            LuaDLL.lua_setfield(L, -2, "set_localBounds");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_wrapMode));
            LuaDLL.lua_setfield(L, -2, "get_wrapMode");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_wrapMode));
            LuaDLL.lua_setfield(L, -2, "set_wrapMode");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AddEvent));
            LuaDLL.lua_setfield(L, -2, "AddEvent");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ClearCurves));
            LuaDLL.lua_setfield(L, -2, "ClearCurves");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(EnsureQuaternionContinuity));
            LuaDLL.lua_setfield(L, -2, "EnsureQuaternionContinuity");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetCurve));
            LuaDLL.lua_setfield(L, -2, "SetCurve");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(AnimationClip));
            LuaDLL.lua_setfield(L, -2, "AnimationClip");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            // get_isnil and get_name are stored directly in mtAnimationClip, so they are found
            // there before any lookup falls through to the mtpMotion chain.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_name));
            LuaDLL.lua_setfield(L, -2, "get_name");

            // Same stack pattern as the other wrappers: T becomes global mtAnimationClip, and a
            // proxy with __index = T becomes mtpAnimationClip, with the stack left unchanged.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAnimationClip");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAnimationClip");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtAnimationClip");
            // mtAnimationClip gets mtpMotion as its metatable, so keys it lacks are looked up
            // through that table's __index. mtpMotion must already exist, or nil is pushed and no
            // link is made.
            LuaDLL.lua_getglobal(L, "mtpMotion");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "AnimationClip");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Same createcstable(T, M, C) call as the other wrappers: C becomes M's metatable, M
            // becomes global AnimationClip, and the final pop removes T.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "AnimationClip");
            LuaDLL.lua_pop(L, 1);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_name(IntPtr L)
        {
            // Defined after SetMtLink but registered in Register; the clip's name is read only
            // after the same null-or-destroyed check the other accessors use.
            var o = Funcs.GetObj(L, 1);
            var dt = o as UnityEngine.AnimationClip;
            if (dt == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            var result = dt.name;
            LuaDLL.lua_pushstring(L, result);
            return 1;
        }
    }
}
