/*
 * Exposes Unity AnimationState to Lua as C callbacks, each reading its receiver from stack slot 1
 * through Funcs.GetObj and raising a Lua error when that lookup yields no AnimationState. Property
 * getters push one value and return 1, while setters read the new value from slot 2 and return 0.
 * Register gathers the callbacks into a method table, published as global mtAnimationState, plus a
 * proxy mtpAnimationState whose __index points at it. SetMtLink must run afterwards, because it
 * reads mtAnimationState back and builds the global AnimationState table through the Lua function
 * createcstable. The objs map, shared with LuaStatic, backs the isnil check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for AnimationState: method table mtAnimationState (accessors get_/set_, methods, get_isnil, unbind) and the global "AnimationState".
    /// </summary>
    public class LuaAnimationState
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, since only the reference is copied; keyed by
        /// a userdata's address as a long, it lets get_isnil find the C# object behind a Lua value.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_weight(IntPtr L)
        {
            // The as-cast turns a missing entry or an object of another type into null, so the one
            // guard below covers both; Unity's overloaded == also makes a state whose native side
            // is gone compare equal to null.
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            // lua_error is not expected to return to C#; the return 1 only gives this path a
            // value, as C# requires on every path. Every callback in the file repeats this guard.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.weight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_weight(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber gives a double, narrowed here to float: 0.1 from Lua is stored as about
            // 0.100000001.
            obj.weight = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_wrapMode(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Enums cross as their integer values, so Lua works with numeric codes, e.g.
            // WrapMode.Loop arrives as 2.
            LuaDLL.lua_pushinteger(L, (int)obj.wrapMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_wrapMode(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast to WrapMode with no range check; 2 becomes WrapMode.Loop, and a
            // value matching no member is handed to Unity as is.
            obj.wrapMode = (WrapMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_speed(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.speed);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_speed(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.speed = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_layer(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.layer);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_layer(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is read as an integer with no check here that it is a sensible layer number.
            obj.layer = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_blendMode(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.blendMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_blendMode(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same numeric convention as wrapMode: 0 is AnimationBlendMode.Blend and 1 is
            // Additive.
            obj.blendMode = (AnimationBlendMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_enabled(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.enabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_enabled(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean treats only nil and false as false, so passing 0 from Lua enables the
            // state.
            obj.enabled = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_time(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.time);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_time(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Time is the playhead in seconds; normalizedTime below expresses the same position as
            // a fraction of length.
            obj.time = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clip(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null or destroyed clip comes out as Lua nil rather than a wrapped object;
            // otherwise addGameObject2Lua pushes it under the type name AnimationClip. The clip
            // getter runs twice, once for the test and once for the push.
            if (obj.clip == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.clip, "AnimationClip");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_name(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.name);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_name(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.name = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_length(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Register exposes no setter for length, so Lua can only read it.
            LuaDLL.lua_pushnumber(L, obj.length);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_normalizedTime(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // normalizedTime is time as a fraction of length: with length 2 and time 1, Lua
            // receives 0.5.
            LuaDLL.lua_pushnumber(L, obj.normalizedTime);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_normalizedTime(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Writing 0.5 on a clip of length 2 moves time to 1 second; nothing here clamps the
            // value to the 0 to 1 range.
            obj.normalizedTime = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_normalizedSpeed(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.normalizedSpeed);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_normalizedSpeed(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same double-to-float narrowing as set_speed.
            obj.normalizedSpeed = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddMixingTransform(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is cast directly to Transform, so a value of another type surfaces as an
            // InvalidCastException rather than through the traceback path above; a null lookup
            // result passes through as null.
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            obj.AddMixingTransform(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddMixingTransform_2(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            // The extra flag comes from slot 3; when Lua omits it, lua_toboolean reads false.
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            obj.AddMixingTransform(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveMixingTransform(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            obj.RemoveMixingTransform(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            AnimationState obj = Funcs.GetObj(L, 1) as AnimationState;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh map per call, so objects visited are tracked only within this one dump.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The new table stays on top and is the single value returned; filling it is left to
            // LuaDump.DumpValue, starting at depth 0.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "AnimationState", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // lua_touserdata gives the block address used as key, and a non-userdata slot gives
            // zero, which misses and reports true. A found entry is tested with AnimationState's
            // own ==, which the cast selects instead of a plain reference test, so a state whose
            // native side is gone also reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (AnimationState)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The method table stays just below the top for every setfield at index -2 below, each
            // line pushing one function and storing it under its Lua name; a repeated name would
            // overwrite the earlier entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_weight); LuaDLL.lua_setfield(L, -2, "get_weight");
            LuaDLL.lua_pushstdcallcfunction(L, set_weight); LuaDLL.lua_setfield(L, -2, "set_weight");
            LuaDLL.lua_pushstdcallcfunction(L, get_wrapMode); LuaDLL.lua_setfield(L, -2, "get_wrapMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_wrapMode); LuaDLL.lua_setfield(L, -2, "set_wrapMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_speed); LuaDLL.lua_setfield(L, -2, "get_speed");
            LuaDLL.lua_pushstdcallcfunction(L, set_speed); LuaDLL.lua_setfield(L, -2, "set_speed");
            LuaDLL.lua_pushstdcallcfunction(L, get_layer); LuaDLL.lua_setfield(L, -2, "get_layer");
            LuaDLL.lua_pushstdcallcfunction(L, set_layer); LuaDLL.lua_setfield(L, -2, "set_layer");
            LuaDLL.lua_pushstdcallcfunction(L, get_blendMode); LuaDLL.lua_setfield(L, -2, "get_blendMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_blendMode); LuaDLL.lua_setfield(L, -2, "set_blendMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_enabled); LuaDLL.lua_setfield(L, -2, "get_enabled");
            LuaDLL.lua_pushstdcallcfunction(L, set_enabled); LuaDLL.lua_setfield(L, -2, "set_enabled");
            LuaDLL.lua_pushstdcallcfunction(L, get_time); LuaDLL.lua_setfield(L, -2, "get_time");
            LuaDLL.lua_pushstdcallcfunction(L, set_time); LuaDLL.lua_setfield(L, -2, "set_time");
            LuaDLL.lua_pushstdcallcfunction(L, get_clip); LuaDLL.lua_setfield(L, -2, "get_clip");
            LuaDLL.lua_pushstdcallcfunction(L, get_name); LuaDLL.lua_setfield(L, -2, "get_name");
            LuaDLL.lua_pushstdcallcfunction(L, set_name); LuaDLL.lua_setfield(L, -2, "set_name");
            LuaDLL.lua_pushstdcallcfunction(L, get_length); LuaDLL.lua_setfield(L, -2, "get_length");
            LuaDLL.lua_pushstdcallcfunction(L, get_normalizedTime); LuaDLL.lua_setfield(L, -2, "get_normalizedTime");
            LuaDLL.lua_pushstdcallcfunction(L, set_normalizedTime); LuaDLL.lua_setfield(L, -2, "set_normalizedTime");
            LuaDLL.lua_pushstdcallcfunction(L, get_normalizedSpeed); LuaDLL.lua_setfield(L, -2, "get_normalizedSpeed");
            LuaDLL.lua_pushstdcallcfunction(L, set_normalizedSpeed); LuaDLL.lua_setfield(L, -2, "set_normalizedSpeed");
            LuaDLL.lua_pushstdcallcfunction(L, AddMixingTransform); LuaDLL.lua_setfield(L, -2, "AddMixingTransform");
            LuaDLL.lua_pushstdcallcfunction(L, AddMixingTransform_2); LuaDLL.lua_setfield(L, -2, "AddMixingTransform_2");
            LuaDLL.lua_pushstdcallcfunction(L, RemoveMixingTransform); LuaDLL.lua_setfield(L, -2, "RemoveMixingTransform");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to a shared LuaStatic handler rather than a callback of this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by setglobal, leaving the original on the stack for the proxy
            // step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAnimationState");
            // The proxy gets __index pointing at the method table, so a table whose metatable is
            // mtpAnimationState finds these callbacks by key. After setglobal pops the proxy,
            // pop(1) removes the method table and the stack is back at its starting height.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAnimationState");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Requires Register to have run first. After the next lines the stack holds
            // mtAnimationState and a new table T carrying name, __gc and __towatch.
            LuaDLL.lua_getglobal(L, "mtAnimationState");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "AnimationState");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack becomes mt, T, U, createcstable; each pushvalue(-4) copies the entry four
            // below the top, and as the stack grows this pushes mt, T and U in that order as the
            // three arguments. The pcall pops the function and arguments and keeps no results.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // U becomes the metatable of T, T is published as global AnimationState, and the final
            // pop drops mt. Unlike LuaAnimator, mtAnimationState gets no parent metatable, so only
            // the callbacks registered here are reachable through it.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "AnimationState");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
