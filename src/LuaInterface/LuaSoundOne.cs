/*
 * Exposes a SoundOne component to Lua through static callbacks that read their arguments from the
 * Lua stack and forward them to the object. Every instance callback first resolves stack slot 1
 * through Funcs.GetObj and raises a Lua error with a traceback when that slot does not yield a
 * SoundOne. Register builds the method table, stores it as global mtSoundOne, and builds
 * mtpSoundOne so other tables can inherit through __index. SetMtLink then chains mtSoundOne to
 * mtpMonoBehaviour and publishes the global SoundOne, so Register must run first and
 * mtpMonoBehaviour must already exist by then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for SoundOne: method table mtSoundOne (accessors get_/set_, methods, get_isnil, unbind) and the global "SoundOne".
    /// </summary>
    public class LuaSoundOne
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, keyed by userdata address as a
        /// long, so get_isnil sees every entry the rest of the binding layer adds or removes.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_m_playing(IntPtr L)
        {
            // The `as` cast gives null both when slot 1 resolves to nothing and when it resolves
            // to an object of another type, so both cases take the error path below.
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Getters push exactly one value and return 1, which is the number of results Lua
            // receives.
            LuaDLL.lua_pushboolean(L, obj.m_playing);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_m_playing(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Setters read the new value from slot 2 and return 0. lua_toboolean follows Lua
            // truthiness: only nil and false give false, so 0 or an empty string set this to true.
            obj.m_playing = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_m_type(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The string is pushed as is, so the Lua result follows whatever m_type currently
            // holds.
            LuaDLL.lua_pushstring(L, obj.m_type);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_m_type(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua numbers in slot 2 are accepted too, because lua_tostring converts a number to
            // its string form.
            obj.m_type = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsPlaying(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.IsPlaying);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_IsPlaying(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // IsPlaying is exposed alongside m_playing as a separate accessor pair; each one reads
            // or writes only its own member.
            obj.IsPlaying = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_duration(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // duration has no setter in Register, so assigning it from Lua does not reach this
            // object.
            LuaDLL.lua_pushnumber(L, obj.duration);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_volume(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.volume);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_volume(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber yields 0 for a missing or non-numeric argument, and the double is
            // narrowed to float, so 0.1 arrives as roughly 0.1000000015.
            obj.volume = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentVolume(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.currentVolume);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentVolume(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same conversion as volume: a nil or non-numeric slot 2 writes 0 here.
            obj.currentVolume = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mute(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.mute);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mute(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same truthiness rule as set_m_playing: any value other than nil or false turns mute
            // on.
            obj.mute = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minDistance(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.minDistance);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_minDistance(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Uses the same number-to-float conversion as the volume setters.
            obj.minDistance = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxDistance(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.maxDistance);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maxDistance(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Uses the same conversion as set_minDistance, so a missing argument stores 0.
            obj.maxDistance = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetLoadedCB(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LUACALLBACKFUNC a1 = null;
            // When slot 2 holds a function, a copy is pushed and turned into a registry reference
            // wrapped in LUACALLBACKFUNC. Any other value, including nil, passes null to
            // SetLoadedCB.
            if (LuaDLL.lua_isfunction(L, 2)) { LuaDLL.lua_pushvalue(L, 2); a1 = new LUACALLBACKFUNC(LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 2)); }
            obj.SetLoadedCB(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ApplyLoadedCB(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Takes no Lua arguments beyond self and returns nothing to Lua.
            obj.ApplyLoadedCB();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Play reads three positional arguments: slot 2 as a number (0 if absent), slot 3 as a
            // boolean by truthiness, and slot 4 as an optional callback handled like SetLoadedCB.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            LUACALLBACKFUNC a3 = null;
            if (LuaDLL.lua_isfunction(L, 4)) { LuaDLL.lua_pushvalue(L, 4); a3 = new LUACALLBACKFUNC(LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 4)); }
            obj.Play(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayDo(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Like ApplyLoadedCB, PlayDo only forwards the call and pushes no result.
            obj.PlayDo();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Stop(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            // The single numeric argument defaults to 0 when omitted, since lua_tonumber returns 0
            // for nil.
            obj.Stop(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OnCached(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // OnCached reads no arguments from Lua and returns nothing.
            obj.OnCached();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            SoundOne obj = Funcs.GetObj(L, 1) as SoundOne;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary is created for every dump and passed to LuaDump.DumpValue along
            // with the new table pushed below, and the callback returns the single value left on
            // top of the stack.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "SoundOne", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Looks up slot 1's userdata address in the shared map. A found entry is compared with
            // null as a SoundOne; an address that is not in the map reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (SoundOne)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The new table becomes the method table. Each pair below pushes a callback and stores
            // it under its Lua name with setfield at -2, which pops the function and leaves the
            // table on top.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_m_playing); LuaDLL.lua_setfield(L, -2, "get_m_playing");
            LuaDLL.lua_pushstdcallcfunction(L, set_m_playing); LuaDLL.lua_setfield(L, -2, "set_m_playing");
            LuaDLL.lua_pushstdcallcfunction(L, get_m_type); LuaDLL.lua_setfield(L, -2, "get_m_type");
            LuaDLL.lua_pushstdcallcfunction(L, set_m_type); LuaDLL.lua_setfield(L, -2, "set_m_type");
            LuaDLL.lua_pushstdcallcfunction(L, get_IsPlaying); LuaDLL.lua_setfield(L, -2, "get_IsPlaying");
            LuaDLL.lua_pushstdcallcfunction(L, set_IsPlaying); LuaDLL.lua_setfield(L, -2, "set_IsPlaying");
            LuaDLL.lua_pushstdcallcfunction(L, get_duration); LuaDLL.lua_setfield(L, -2, "get_duration");
            LuaDLL.lua_pushstdcallcfunction(L, get_volume); LuaDLL.lua_setfield(L, -2, "get_volume");
            LuaDLL.lua_pushstdcallcfunction(L, set_volume); LuaDLL.lua_setfield(L, -2, "set_volume");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentVolume); LuaDLL.lua_setfield(L, -2, "get_currentVolume");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentVolume); LuaDLL.lua_setfield(L, -2, "set_currentVolume");
            LuaDLL.lua_pushstdcallcfunction(L, get_mute); LuaDLL.lua_setfield(L, -2, "get_mute");
            LuaDLL.lua_pushstdcallcfunction(L, set_mute); LuaDLL.lua_setfield(L, -2, "set_mute");
            LuaDLL.lua_pushstdcallcfunction(L, get_minDistance); LuaDLL.lua_setfield(L, -2, "get_minDistance");
            LuaDLL.lua_pushstdcallcfunction(L, set_minDistance); LuaDLL.lua_setfield(L, -2, "set_minDistance");
            LuaDLL.lua_pushstdcallcfunction(L, get_maxDistance); LuaDLL.lua_setfield(L, -2, "get_maxDistance");
            LuaDLL.lua_pushstdcallcfunction(L, set_maxDistance); LuaDLL.lua_setfield(L, -2, "set_maxDistance");
            LuaDLL.lua_pushstdcallcfunction(L, SetLoadedCB); LuaDLL.lua_setfield(L, -2, "SetLoadedCB");
            LuaDLL.lua_pushstdcallcfunction(L, ApplyLoadedCB); LuaDLL.lua_setfield(L, -2, "ApplyLoadedCB");
            LuaDLL.lua_pushstdcallcfunction(L, Play); LuaDLL.lua_setfield(L, -2, "Play");
            LuaDLL.lua_pushstdcallcfunction(L, PlayDo); LuaDLL.lua_setfield(L, -2, "PlayDo");
            LuaDLL.lua_pushstdcallcfunction(L, Stop); LuaDLL.lua_setfield(L, -2, "Stop");
            LuaDLL.lua_pushstdcallcfunction(L, OnCached); LuaDLL.lua_setfield(L, -2, "OnCached");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is served by the shared LuaStatic.removeGameObjectFrameCache rather than by a
            // method of this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The table is duplicated so one copy is consumed by setglobal while the other stays
            // on the stack to become the __index of mtpSoundOne.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtSoundOne");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // The stack now holds only the method table, which the following pop removes, so
            // Register leaves the stack as it found it.
            LuaDLL.lua_setglobal(L, "mtpSoundOne");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // The following call gives mtSoundOne the metatable mtpMonoBehaviour, so names missing
            // from the method table are looked up through the MonoBehaviour chain.
            LuaDLL.lua_getglobal(L, "mtSoundOne");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // This table gets name, __gc and __towatch, and is later stored as the global
            // SoundOne.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "SoundOne");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack is now mtSoundOne, the SoundOne table, and this new table. After createcstable
            // is pushed, each push of -4 copies those three in order, so the call receives
            // (mtSoundOne, SoundOne table, new table).
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // The call asks for no results and its return code is not read, so the stack is back
            // to the three tables afterwards.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the new table and makes it the metatable of the SoundOne table below it.
            LuaDLL.lua_setmetatable(L, -2);
            // The pop that follows removes the remaining mtSoundOne copy, leaving the stack as it
            // was before SetMtLink.
            LuaDLL.lua_setglobal(L, "SoundOne");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
