/*
 * Lets Lua scripts drive a Unity AudioSource. Each instance callback takes its target component
 * from Lua stack slot 1 and checks it. It then reads or writes one property, or calls one playback
 * method, and pushes a value only when it returns a result. Register gathers the accessors and
 * methods into a table published as the global mtAudioSource, plus a proxy mtpAudioSource whose
 * __index is that table. SetMtLink must run after Register, and after whatever publishes
 * mtpBehaviour, because it chains mtAudioSource onto that proxy and then builds the global
 * AudioSource table. get_isnil consults the shared objs map to tell live handles from dead ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for AudioSource: method table mtAudioSource (accessors get_/set_, methods, get_isnil, unbind) and the global "AudioSource".
    /// </summary>
    public class LuaAudioSource
    {
        /// <summary>
        /// Holds whatever LuaStatic.objs refers to when this class initializes. get_isnil uses it
        /// to look up a managed object by the pointer value of a Lua userdata.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clip(IntPtr L)
        {
            // Stack slot 1 is the receiver. The as-cast gives null for anything that is not an
            // AudioSource, and the comparison below uses Unity's overloaded ==, so a destroyed
            // component is rejected the same way. Every instance callback in this class opens with
            // this same pair of lines.
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            // On a null receiver the message goes through LuaStatic.traceback and a Lua error is
            // raised, so a call on a stale or wrong-typed handle shows up in Lua as an error
            // rather than as a quiet nil result.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // With no clip, nil is pushed instead of a wrapper, so Lua can test the result
            // directly. Otherwise the clip goes to LuaStatic under the type name AudioClip.
            // Returning 1 tells Lua that one result is on the stack.
            if (obj.clip == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.clip, "AudioClip");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_clip(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This is a hard cast. A null from GetObj passes the cast and is assigned, clearing
            // the clip, while any object that is not an AudioClip throws InvalidCastException.
            // Setters return 0 because they push nothing.
            obj.clip = (AudioClip)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_volume(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The float property widens to a Lua number, and the setter narrows it back. So a
            // volume set to 0.1 reads back as about 0.100000001490116, because 0.1 has no exact
            // float form.
            LuaDLL.lua_pushnumber(L, obj.volume);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_volume(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber gives 0 for a value that is neither a number nor a numeric string, so
            // passing nil or a table here sets volume to 0 without any error.
            obj.volume = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pitch(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.pitch);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pitch(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // No range check happens in the binding; the Lua number reaches Unity changed only by
            // the narrowing to float.
            obj.pitch = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_loop(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Pushed as a real Lua boolean, so Lua sees true or false, never 1 or 0.
            LuaDLL.lua_pushboolean(L, obj.loop);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_loop(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean treats only nil and false as false. Any number, including 0, and any
            // string therefore turns looping on.
            obj.loop = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mute(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.mute);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mute(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Uses the same boolean conversion as set_loop, so passing 0 mutes the source.
            obj.mute = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_playOnAwake(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.playOnAwake);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_playOnAwake(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.playOnAwake = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ignoreListenerVolume(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same boolean pattern as loop and mute. Each such property is registered twice in
            // Register, once under get_ and once under set_.
            LuaDLL.lua_pushboolean(L, obj.ignoreListenerVolume);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ignoreListenerVolume(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Written from the Lua truthiness of slot 2, so a missing argument reads as nil and
            // clears the flag.
            obj.ignoreListenerVolume = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ignoreListenerPause(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.ignoreListenerPause);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ignoreListenerPause(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ignoreListenerPause = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bypassEffects(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.bypassEffects);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bypassEffects(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.bypassEffects = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bypassListenerEffects(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.bypassListenerEffects);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bypassListenerEffects(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.bypassListenerEffects = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bypassReverbZones(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.bypassReverbZones);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bypassReverbZones(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Like the other flag setters, this writes the component directly with no other side
            // effect in the binding.
            obj.bypassReverbZones = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_priority(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // priority is an int property, so it crosses as a Lua integer rather than through
            // lua_pushnumber.
            LuaDLL.lua_pushinteger(L, obj.priority);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_priority(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger yields 0 for a value that is not a number, so a missing argument sets
            // priority to 0.
            obj.priority = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_spatialBlend(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Float properties from here down follow the volume pattern: widened on read and
            // narrowed on write.
            LuaDLL.lua_pushnumber(L, obj.spatialBlend);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_spatialBlend(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // No clamping is done here; whatever float Lua supplies is handed to Unity.
            obj.spatialBlend = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_panStereo(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.panStereo);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_panStereo(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.panStereo = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// pan, panStereo and panLevel are bound as three separate properties, each with its own
        /// get_ and set_ entry. Nothing in this class keeps them in step.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pan(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.pan);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pan(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.pan = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_panLevel(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.panLevel);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_panLevel(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.panLevel = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_spread(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.spread);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_spread(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Narrowed to float like the other number setters; a non-number becomes 0.
            obj.spread = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dopplerLevel(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.dopplerLevel);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_dopplerLevel(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.dopplerLevel = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minDistance(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.minDistance);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_minDistance(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // minDistance and maxDistance are each written on their own. This binding enforces no
            // ordering between them.
            obj.minDistance = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxDistance(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.maxDistance);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maxDistance(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.maxDistance = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rolloffMode(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum travels as its integer value; for example, AudioRolloffMode.Linear reads as
            // 1 in Lua.
            LuaDLL.lua_pushinteger(L, (int)obj.rolloffMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_rolloffMode(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Casting an int to the enum accepts any value and never fails, so Lua must supply one
            // of the enum's defined integers.
            obj.rolloffMode = (AudioRolloffMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// isPlaying has only a getter, and Register installs no set_isPlaying entry.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isPlaying(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isPlaying);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_time(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.time);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_time(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The playback position arrives as a Lua number and is narrowed to float before Unity
            // receives it.
            obj.time = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_timeSamples(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // timeSamples is an int, so it goes out through lua_pushinteger, unlike time, which is
            // a float.
            LuaDLL.lua_pushinteger(L, obj.timeSamples);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_timeSamples(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The position in samples is an integer, so a fractional Lua number is converted by
            // lua_tointeger before Unity sees it.
            obj.timeSamples = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The no-argument overload. Lua reaches the delayed overload under the separate name
            // Play_2, because the method table maps each name to exactly one callback.
            obj.Play();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play_2(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Lua number is truncated on conversion to ulong, so 2.9 becomes 2 before it
            // reaches Play.
            ulong a1 = (ulong)LuaDLL.lua_tonumber(L, 2);
            obj.Play(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayDelayed(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The delay is read as a Lua number and narrowed to float. A missing argument gives 0.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            obj.PlayDelayed(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Stop(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Stop, Pause and UnPause take no arguments beyond the receiver and push no result.
            obj.Stop();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Pause(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Pause();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UnPause(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.UnPause();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayOneShot(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same hard cast as set_clip: a null clip is passed on to PlayOneShot, and a wrong
            // type throws before any sound starts.
            AudioClip a1 = (AudioClip)Funcs.GetObj(L, 2);
            obj.PlayOneShot(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayOneShot_2(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            AudioClip a1 = (AudioClip)Funcs.GetObj(L, 2);
            // Slot 3 is the volume scale for this overload; a missing argument reads as 0.
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            obj.PlayOneShot(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayClipAtPoint(IntPtr L)
        {
            // Static overload with no receiver. The clip is slot 1 and the position slot 2, so Lua
            // must call it with a dot, not with a colon on a source; otherwise the source lands in
            // slot 1 and fails the AudioClip cast.
            AudioClip a1 = (AudioClip)Funcs.GetObj(L, 1);
            // LuaStatic.ReadVector3FromLua turns the Lua value in slot 2 into a Vector3.
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 2);
            AudioSource.PlayClipAtPoint(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayClipAtPoint_2(IntPtr L)
        {
            AudioClip a1 = (AudioClip)Funcs.GetObj(L, 1);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 2);
            // The three-argument form adds a volume from slot 3, narrowed to float.
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            AudioSource.PlayClipAtPoint(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            AudioSource obj = Funcs.GetObj(L, 1) as AudioSource;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh visited map is made on each call, so nothing from an earlier dump affects
            // this one.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            // DumpValue gets the component, the type name AudioSource and depth 0, after an empty
            // table has been pushed. The one value on top afterwards is what __towatch returns.
            LuaDump.DumpValue(L, obj, "AudioSource", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The key is the pointer value of the userdata in slot 1. On a hit, the stored object
            // is cast back to AudioSource, and Unity's overloaded == makes a destroyed component
            // report true; the cast throws if the entry holds another type. On a miss, the handle
            // is untracked and counts as nil.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (AudioSource)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Builds the method table on the stack. Each pushstdcallcfunction/setfield pair stores
            // one callback under its key and leaves the table at index -1, which keeps -2 pointing
            // at it for the next setfield.
            LuaDLL.lua_newtable(L);
            // Keys are the exact names Lua code looks up, so renaming a callback here changes the
            // Lua-facing API.
            LuaDLL.lua_pushstdcallcfunction(L, get_clip); LuaDLL.lua_setfield(L, -2, "get_clip");
            LuaDLL.lua_pushstdcallcfunction(L, set_clip); LuaDLL.lua_setfield(L, -2, "set_clip");
            LuaDLL.lua_pushstdcallcfunction(L, get_volume); LuaDLL.lua_setfield(L, -2, "get_volume");
            LuaDLL.lua_pushstdcallcfunction(L, set_volume); LuaDLL.lua_setfield(L, -2, "set_volume");
            LuaDLL.lua_pushstdcallcfunction(L, get_pitch); LuaDLL.lua_setfield(L, -2, "get_pitch");
            LuaDLL.lua_pushstdcallcfunction(L, set_pitch); LuaDLL.lua_setfield(L, -2, "set_pitch");
            LuaDLL.lua_pushstdcallcfunction(L, get_loop); LuaDLL.lua_setfield(L, -2, "get_loop");
            LuaDLL.lua_pushstdcallcfunction(L, set_loop); LuaDLL.lua_setfield(L, -2, "set_loop");
            LuaDLL.lua_pushstdcallcfunction(L, get_mute); LuaDLL.lua_setfield(L, -2, "get_mute");
            LuaDLL.lua_pushstdcallcfunction(L, set_mute); LuaDLL.lua_setfield(L, -2, "set_mute");
            LuaDLL.lua_pushstdcallcfunction(L, get_playOnAwake); LuaDLL.lua_setfield(L, -2, "get_playOnAwake");
            LuaDLL.lua_pushstdcallcfunction(L, set_playOnAwake); LuaDLL.lua_setfield(L, -2, "set_playOnAwake");
            LuaDLL.lua_pushstdcallcfunction(L, get_ignoreListenerVolume); LuaDLL.lua_setfield(L, -2, "get_ignoreListenerVolume");
            LuaDLL.lua_pushstdcallcfunction(L, set_ignoreListenerVolume); LuaDLL.lua_setfield(L, -2, "set_ignoreListenerVolume");
            LuaDLL.lua_pushstdcallcfunction(L, get_ignoreListenerPause); LuaDLL.lua_setfield(L, -2, "get_ignoreListenerPause");
            LuaDLL.lua_pushstdcallcfunction(L, set_ignoreListenerPause); LuaDLL.lua_setfield(L, -2, "set_ignoreListenerPause");
            LuaDLL.lua_pushstdcallcfunction(L, get_bypassEffects); LuaDLL.lua_setfield(L, -2, "get_bypassEffects");
            LuaDLL.lua_pushstdcallcfunction(L, set_bypassEffects); LuaDLL.lua_setfield(L, -2, "set_bypassEffects");
            LuaDLL.lua_pushstdcallcfunction(L, get_bypassListenerEffects); LuaDLL.lua_setfield(L, -2, "get_bypassListenerEffects");
            LuaDLL.lua_pushstdcallcfunction(L, set_bypassListenerEffects); LuaDLL.lua_setfield(L, -2, "set_bypassListenerEffects");
            LuaDLL.lua_pushstdcallcfunction(L, get_bypassReverbZones); LuaDLL.lua_setfield(L, -2, "get_bypassReverbZones");
            LuaDLL.lua_pushstdcallcfunction(L, set_bypassReverbZones); LuaDLL.lua_setfield(L, -2, "set_bypassReverbZones");
            LuaDLL.lua_pushstdcallcfunction(L, get_priority); LuaDLL.lua_setfield(L, -2, "get_priority");
            LuaDLL.lua_pushstdcallcfunction(L, set_priority); LuaDLL.lua_setfield(L, -2, "set_priority");
            LuaDLL.lua_pushstdcallcfunction(L, get_spatialBlend); LuaDLL.lua_setfield(L, -2, "get_spatialBlend");
            LuaDLL.lua_pushstdcallcfunction(L, set_spatialBlend); LuaDLL.lua_setfield(L, -2, "set_spatialBlend");
            LuaDLL.lua_pushstdcallcfunction(L, get_panStereo); LuaDLL.lua_setfield(L, -2, "get_panStereo");
            LuaDLL.lua_pushstdcallcfunction(L, set_panStereo); LuaDLL.lua_setfield(L, -2, "set_panStereo");
            LuaDLL.lua_pushstdcallcfunction(L, get_pan); LuaDLL.lua_setfield(L, -2, "get_pan");
            LuaDLL.lua_pushstdcallcfunction(L, set_pan); LuaDLL.lua_setfield(L, -2, "set_pan");
            LuaDLL.lua_pushstdcallcfunction(L, get_panLevel); LuaDLL.lua_setfield(L, -2, "get_panLevel");
            LuaDLL.lua_pushstdcallcfunction(L, set_panLevel); LuaDLL.lua_setfield(L, -2, "set_panLevel");
            LuaDLL.lua_pushstdcallcfunction(L, get_spread); LuaDLL.lua_setfield(L, -2, "get_spread");
            LuaDLL.lua_pushstdcallcfunction(L, set_spread); LuaDLL.lua_setfield(L, -2, "set_spread");
            LuaDLL.lua_pushstdcallcfunction(L, get_dopplerLevel); LuaDLL.lua_setfield(L, -2, "get_dopplerLevel");
            LuaDLL.lua_pushstdcallcfunction(L, set_dopplerLevel); LuaDLL.lua_setfield(L, -2, "set_dopplerLevel");
            LuaDLL.lua_pushstdcallcfunction(L, get_minDistance); LuaDLL.lua_setfield(L, -2, "get_minDistance");
            LuaDLL.lua_pushstdcallcfunction(L, set_minDistance); LuaDLL.lua_setfield(L, -2, "set_minDistance");
            LuaDLL.lua_pushstdcallcfunction(L, get_maxDistance); LuaDLL.lua_setfield(L, -2, "get_maxDistance");
            LuaDLL.lua_pushstdcallcfunction(L, set_maxDistance); LuaDLL.lua_setfield(L, -2, "set_maxDistance");
            LuaDLL.lua_pushstdcallcfunction(L, get_rolloffMode); LuaDLL.lua_setfield(L, -2, "get_rolloffMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_rolloffMode); LuaDLL.lua_setfield(L, -2, "set_rolloffMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_isPlaying); LuaDLL.lua_setfield(L, -2, "get_isPlaying");
            LuaDLL.lua_pushstdcallcfunction(L, get_time); LuaDLL.lua_setfield(L, -2, "get_time");
            LuaDLL.lua_pushstdcallcfunction(L, set_time); LuaDLL.lua_setfield(L, -2, "set_time");
            LuaDLL.lua_pushstdcallcfunction(L, get_timeSamples); LuaDLL.lua_setfield(L, -2, "get_timeSamples");
            LuaDLL.lua_pushstdcallcfunction(L, set_timeSamples); LuaDLL.lua_setfield(L, -2, "set_timeSamples");
            // Overloads get distinct keys: Play takes no argument, and Play_2 takes the sample
            // delay.
            LuaDLL.lua_pushstdcallcfunction(L, Play); LuaDLL.lua_setfield(L, -2, "Play");
            LuaDLL.lua_pushstdcallcfunction(L, Play_2); LuaDLL.lua_setfield(L, -2, "Play_2");
            LuaDLL.lua_pushstdcallcfunction(L, PlayDelayed); LuaDLL.lua_setfield(L, -2, "PlayDelayed");
            LuaDLL.lua_pushstdcallcfunction(L, Stop); LuaDLL.lua_setfield(L, -2, "Stop");
            LuaDLL.lua_pushstdcallcfunction(L, Pause); LuaDLL.lua_setfield(L, -2, "Pause");
            LuaDLL.lua_pushstdcallcfunction(L, UnPause); LuaDLL.lua_setfield(L, -2, "UnPause");
            LuaDLL.lua_pushstdcallcfunction(L, PlayOneShot); LuaDLL.lua_setfield(L, -2, "PlayOneShot");
            LuaDLL.lua_pushstdcallcfunction(L, PlayOneShot_2); LuaDLL.lua_setfield(L, -2, "PlayOneShot_2");
            // The PlayClipAtPoint entries sit in the instance table but never read a receiver from
            // slot 1.
            LuaDLL.lua_pushstdcallcfunction(L, PlayClipAtPoint); LuaDLL.lua_setfield(L, -2, "PlayClipAtPoint");
            LuaDLL.lua_pushstdcallcfunction(L, PlayClipAtPoint_2); LuaDLL.lua_setfield(L, -2, "PlayClipAtPoint_2");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is not implemented in this class; the key points at
            // LuaStatic.removeGameObjectFrameCache.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Stack trace from here: [mt] becomes [mt, mt], and setglobal pops the copy, so
            // mtAudioSource names the table. newtable gives [mt, proxy]; pushvalue -2 gives [mt,
            // proxy, mt]; setfield sets proxy.__index = mt. setglobal pops the proxy as
            // mtpAudioSource, and the final pop removes mt, leaving the stack as it was on entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAudioSource");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            // A table whose __index is mtAudioSource. Used as a metatable, it makes missing keys
            // resolve through the AudioSource methods, which is how SetMtLink uses mtpBehaviour
            // below.
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAudioSource");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Reads the global that Register set. Calling SetMtLink before Register would push nil
            // here and break the steps below.
            LuaDLL.lua_getglobal(L, "mtAudioSource");
            LuaDLL.lua_getglobal(L, "mtpBehaviour");
            // Pops mtpBehaviour and makes it the metatable of mtAudioSource. A key missing from
            // the AudioSource table is then looked up through mtpBehaviour's __index. If
            // mtpBehaviour is nil, setmetatable leaves mtAudioSource with no metatable.
            LuaDLL.lua_setmetatable(L, -2);
            // A second new table, here called g, which ends up as the global AudioSource. It
            // carries a name field, the __gc hook LuaStatic.GameObjectGC and the __towatch
            // callback.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "AudioSource");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // After this the stack is [mt, g, m]. createcstable is pushed next, and each of the
            // three pushvalue -4 calls reaches one slot further along as the stack grows, copying
            // mt, g and m in that order.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable(mt, g, m) and keeps no results, so on success the stack returns
            // to [mt, g, m].
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops m and makes it the metatable of g, after createcstable has received it.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops g into the global AudioSource. The last pop removes mt, so the stack ends as it
            // began.
            LuaDLL.lua_setglobal(L, "AudioSource");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
