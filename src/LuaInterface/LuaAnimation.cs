/*
 * Exposes UnityEngine.Animation to Lua as static C functions. Each reads the bound Animation at
 * stack index 1, converts the remaining Lua arguments, calls Unity and pushes any result. Register
 * builds the method table, publishes it as mtAnimation and wraps it in mtpAnimation through
 * __index. SetMtLink chains mtAnimation to mtpBehaviour and builds the global Animation with __gc
 * and __towatch. Objects cross between the two sides through LuaStatic.addGameObject2Lua and
 * Funcs.GetObj, which share LuaStatic.objs. SetMtLink reads the globals Register creates, so
 * Register runs first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Animation: method table mtAnimation (accessors get_/set_, methods, get_isnil, unbind) and the global "Animation".
    /// </summary>
    public class LuaAnimation
    {
        /// <summary>
        /// The same dictionary object as LuaStatic.objs, so get_isnil sees every binding made
        /// through addGameObject2Lua.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clip(IntPtr L)
        {
            // A Lua method call made with ':' puts the Animation userdata at index 1. GetObj gives
            // null for an unbound or non-userdata value, and 'as' gives null for an object of
            // another type.
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            // A missing object raises a Lua error after a traceback. In standard Lua, lua_error
            // does not return normally, so the return 1 is not the usual exit.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null clip becomes nil; otherwise the clip is bound as userdata under the type name
            // AnimationClip.
            if (obj.clip == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.clip, "AnimationClip");
            // Each function returns how many values it pushed: getters push one, setters push
            // none.
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_clip(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil at index 2 gives a null clip. A bound object of another type makes this cast
            // throw InvalidCastException.
            obj.clip = (AnimationClip)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_playAutomatically(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.playAutomatically);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_playAutomatically(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Uses Lua truthiness: only nil and false give false, so 0 or an empty string set the
            // flag to true.
            obj.playAutomatically = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_wrapMode(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Enums go to Lua as plain integers, and the setters cast them back.
            LuaDLL.lua_pushinteger(L, (int)obj.wrapMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_wrapMode(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger gives 0 when the value cannot be converted to a number. A non-numeric
            // argument therefore selects the enum value 0.
            obj.wrapMode = (WrapMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_animatePhysics(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.animatePhysics);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_animatePhysics(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.animatePhysics = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_animateOnlyIfVisible(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.animateOnlyIfVisible);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_animateOnlyIfVisible(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.animateOnlyIfVisible = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cullingType(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.cullingType);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cullingType(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast as it is, without checking that it names a defined member.
            obj.cullingType = (AnimationCullingType)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localBounds(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The value is bound under the type name Bounds, the name set_localBounds expects when
            // it reads one back.
            LuaStatic.addGameObject2Lua(L, obj.localBounds, "Bounds");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_localBounds(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // none or nil selects default(Bounds), with zero center and zero extents. Any other
            // argument must be bound to a Bounds, because unboxing null or another type throws.
            obj.localBounds = (LuaDLL.lua_isnoneornil(L, 2) ? default(Bounds) : (Bounds)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isPlaying(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isPlaying);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsPlaying(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The clip name comes from index 2. lua_tostring also accepts a number and turns it
            // into its string form.
            string a1 = LuaDLL.lua_tostring(L, 2);
            // This checks one named clip, while get_isPlaying reads the property for the whole
            // component.
            bool r = obj.IsPlaying(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddClip(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Clip at index 2 and new name at index 3, matching Unity's AddClip(clip, newName).
            AnimationClip a1 = (AnimationClip)Funcs.GetObj(L, 2);
            string a2 = LuaDLL.lua_tostring(L, 3);
            obj.AddClip(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddClip_2(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            AnimationClip a1 = (AnimationClip)Funcs.GetObj(L, 2);
            string a2 = LuaDLL.lua_tostring(L, 3);
            // Indexes 4 and 5 give the first and last frame of the range to cut from the clip.
            int a3 = LuaDLL.lua_tointeger(L, 4);
            int a4 = LuaDLL.lua_tointeger(L, 5);
            obj.AddClip(a1, a2, a3, a4);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddClip_3(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            AnimationClip a1 = (AnimationClip)Funcs.GetObj(L, 2);
            string a2 = LuaDLL.lua_tostring(L, 3);
            int a3 = LuaDLL.lua_tointeger(L, 4);
            int a4 = LuaDLL.lua_tointeger(L, 5);
            // Index 6 is the add-loop-frame flag, read with Lua truthiness.
            bool a5 = LuaDLL.lua_toboolean(L, 6);
            obj.AddClip(a1, a2, a3, a4, a5);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveClip(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // Removes by name. RemoveClip_2 removes by clip object, and Lua code chooses the
            // variant by calling the suffixed name.
            obj.RemoveClip(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveClip_2(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            AnimationClip a1 = (AnimationClip)Funcs.GetObj(L, 2);
            obj.RemoveClip(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetClipCount(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The number of clips Unity reports for this component, pushed as an integer.
            int r = obj.GetClipCount();
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetClip(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            AnimationClip r = obj.GetClip(a1);
            // Index 3 can override the type name used for the new binding. lua_isstring is also
            // true for numbers, so a number there becomes the name in string form.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "AnimationClip");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Plays the default clip. Unity's boolean result is passed back to Lua as is.
            bool r = obj.Play();
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play_2(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The PlayMode comes from index 2 as an integer.
            PlayMode a1 = (PlayMode)LuaDLL.lua_tointeger(L, 2);
            bool r = obj.Play(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play_3(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // Named-clip variant; Play_4 adds a PlayMode at index 3.
            bool r = obj.Play(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play_4(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            PlayMode a2 = (PlayMode)LuaDLL.lua_tointeger(L, 3);
            bool r = obj.Play(a1, a2);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CrossFade(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // Fades to the named clip with Unity's default fade length and play mode.
            obj.CrossFade(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CrossFade_2(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // lua_tonumber yields a double. The cast to float keeps the nearest float, so 0.1 does
            // not survive exactly.
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            obj.CrossFade(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CrossFade_3(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            // Name, fade length and PlayMode come from indexes 2 to 4.
            PlayMode a3 = (PlayMode)LuaDLL.lua_tointeger(L, 4);
            obj.CrossFade(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Blend(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // The Blend variants add the target weight and then the fade length at indexes 3 and
            // 4, both as floats.
            obj.Blend(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Blend_2(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            obj.Blend(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Blend_3(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.Blend(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayQueued(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // Unity returns the queued AnimationState or null, and null becomes nil.
            AnimationState r = obj.PlayQueued(a1);
            // The optional type-name override sits right after the last real argument. Here that
            // is index 3; with two, three and four arguments it moves to index 4, 5 and 6.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "AnimationState");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayQueued_2(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            QueueMode a2 = (QueueMode)LuaDLL.lua_tointeger(L, 3);
            AnimationState r = obj.PlayQueued(a1, a2);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "AnimationState");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayQueued_3(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            QueueMode a2 = (QueueMode)LuaDLL.lua_tointeger(L, 3);
            // Name, QueueMode and PlayMode come from indexes 2 to 4, and the override is at 5.
            PlayMode a3 = (PlayMode)LuaDLL.lua_tointeger(L, 4);
            AnimationState r = obj.PlayQueued(a1, a2, a3);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 5) ? LuaDLL.lua_tostring(L, 5) : "AnimationState");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CrossFadeQueued(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            AnimationState r = obj.CrossFadeQueued(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "AnimationState");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CrossFadeQueued_2(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // The fade length comes from index 3 as a float.
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            AnimationState r = obj.CrossFadeQueued(a1, a2);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "AnimationState");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CrossFadeQueued_3(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            QueueMode a3 = (QueueMode)LuaDLL.lua_tointeger(L, 4);
            AnimationState r = obj.CrossFadeQueued(a1, a2, a3);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 5) ? LuaDLL.lua_tostring(L, 5) : "AnimationState");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CrossFadeQueued_4(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            QueueMode a3 = (QueueMode)LuaDLL.lua_tointeger(L, 4);
            PlayMode a4 = (PlayMode)LuaDLL.lua_tointeger(L, 5);
            // Four arguments: name, fade length, QueueMode and PlayMode at indexes 2 to 5.
            AnimationState r = obj.CrossFadeQueued(a1, a2, a3, a4);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 6) ? LuaDLL.lua_tostring(L, 6) : "AnimationState");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Stop(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // With no name, Unity stops every animation this component started; Stop_2 stops only
            // the named one.
            obj.Stop();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Stop_2(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            obj.Stop(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Rewind(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Rewind and Rewind_2 follow the same split as Stop: all animations, or one by name.
            obj.Rewind();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Rewind_2(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            obj.Rewind(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Sample(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Nothing beyond the object at index 1 is read.
            obj.Sample();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SyncLayer(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            // The layer number is read from index 2 as an integer.
            obj.SyncLayer(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            Animation obj = Funcs.GetObj(L, 1) as Animation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new map is made for each call and handed to DumpValue with the label Animation and
            // a starting depth of 0.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The table is pushed before DumpValue runs, and the function reports one return
            // value.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Animation", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Reads objs directly instead of through GetObj, so an unbound userdata counts as nil.
            // The == comparison uses Unity's Object equality, which is also true for a destroyed
            // Animation.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Animation)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Each key is the name Lua code uses to reach that function, and unbind maps to the shared
        /// LuaStatic.removeGameObjectFrameCache.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Each pair pushes a function and then stores it in the table at -2. That pops the
            // function and leaves the table on top again.
            LuaDLL.lua_pushstdcallcfunction(L, get_clip); LuaDLL.lua_setfield(L, -2, "get_clip");
            LuaDLL.lua_pushstdcallcfunction(L, set_clip); LuaDLL.lua_setfield(L, -2, "set_clip");
            LuaDLL.lua_pushstdcallcfunction(L, get_playAutomatically); LuaDLL.lua_setfield(L, -2, "get_playAutomatically");
            LuaDLL.lua_pushstdcallcfunction(L, set_playAutomatically); LuaDLL.lua_setfield(L, -2, "set_playAutomatically");
            LuaDLL.lua_pushstdcallcfunction(L, get_wrapMode); LuaDLL.lua_setfield(L, -2, "get_wrapMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_wrapMode); LuaDLL.lua_setfield(L, -2, "set_wrapMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_animatePhysics); LuaDLL.lua_setfield(L, -2, "get_animatePhysics");
            LuaDLL.lua_pushstdcallcfunction(L, set_animatePhysics); LuaDLL.lua_setfield(L, -2, "set_animatePhysics");
            LuaDLL.lua_pushstdcallcfunction(L, get_animateOnlyIfVisible); LuaDLL.lua_setfield(L, -2, "get_animateOnlyIfVisible");
            LuaDLL.lua_pushstdcallcfunction(L, set_animateOnlyIfVisible); LuaDLL.lua_setfield(L, -2, "set_animateOnlyIfVisible");
            LuaDLL.lua_pushstdcallcfunction(L, get_cullingType); LuaDLL.lua_setfield(L, -2, "get_cullingType");
            LuaDLL.lua_pushstdcallcfunction(L, set_cullingType); LuaDLL.lua_setfield(L, -2, "set_cullingType");
            LuaDLL.lua_pushstdcallcfunction(L, get_localBounds); LuaDLL.lua_setfield(L, -2, "get_localBounds");
            LuaDLL.lua_pushstdcallcfunction(L, set_localBounds); LuaDLL.lua_setfield(L, -2, "set_localBounds");
            LuaDLL.lua_pushstdcallcfunction(L, get_isPlaying); LuaDLL.lua_setfield(L, -2, "get_isPlaying");
            // The IsPlaying method and the get_isPlaying property are kept under separate keys.
            LuaDLL.lua_pushstdcallcfunction(L, IsPlaying); LuaDLL.lua_setfield(L, -2, "IsPlaying");
            LuaDLL.lua_pushstdcallcfunction(L, AddClip); LuaDLL.lua_setfield(L, -2, "AddClip");
            LuaDLL.lua_pushstdcallcfunction(L, AddClip_2); LuaDLL.lua_setfield(L, -2, "AddClip_2");
            LuaDLL.lua_pushstdcallcfunction(L, AddClip_3); LuaDLL.lua_setfield(L, -2, "AddClip_3");
            LuaDLL.lua_pushstdcallcfunction(L, RemoveClip); LuaDLL.lua_setfield(L, -2, "RemoveClip");
            LuaDLL.lua_pushstdcallcfunction(L, RemoveClip_2); LuaDLL.lua_setfield(L, -2, "RemoveClip_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetClipCount); LuaDLL.lua_setfield(L, -2, "GetClipCount");
            LuaDLL.lua_pushstdcallcfunction(L, GetClip); LuaDLL.lua_setfield(L, -2, "GetClip");
            LuaDLL.lua_pushstdcallcfunction(L, Play); LuaDLL.lua_setfield(L, -2, "Play");
            LuaDLL.lua_pushstdcallcfunction(L, Play_2); LuaDLL.lua_setfield(L, -2, "Play_2");
            LuaDLL.lua_pushstdcallcfunction(L, Play_3); LuaDLL.lua_setfield(L, -2, "Play_3");
            LuaDLL.lua_pushstdcallcfunction(L, Play_4); LuaDLL.lua_setfield(L, -2, "Play_4");
            LuaDLL.lua_pushstdcallcfunction(L, CrossFade); LuaDLL.lua_setfield(L, -2, "CrossFade");
            LuaDLL.lua_pushstdcallcfunction(L, CrossFade_2); LuaDLL.lua_setfield(L, -2, "CrossFade_2");
            LuaDLL.lua_pushstdcallcfunction(L, CrossFade_3); LuaDLL.lua_setfield(L, -2, "CrossFade_3");
            LuaDLL.lua_pushstdcallcfunction(L, Blend); LuaDLL.lua_setfield(L, -2, "Blend");
            LuaDLL.lua_pushstdcallcfunction(L, Blend_2); LuaDLL.lua_setfield(L, -2, "Blend_2");
            LuaDLL.lua_pushstdcallcfunction(L, Blend_3); LuaDLL.lua_setfield(L, -2, "Blend_3");
            LuaDLL.lua_pushstdcallcfunction(L, PlayQueued); LuaDLL.lua_setfield(L, -2, "PlayQueued");
            LuaDLL.lua_pushstdcallcfunction(L, PlayQueued_2); LuaDLL.lua_setfield(L, -2, "PlayQueued_2");
            LuaDLL.lua_pushstdcallcfunction(L, PlayQueued_3); LuaDLL.lua_setfield(L, -2, "PlayQueued_3");
            LuaDLL.lua_pushstdcallcfunction(L, CrossFadeQueued); LuaDLL.lua_setfield(L, -2, "CrossFadeQueued");
            LuaDLL.lua_pushstdcallcfunction(L, CrossFadeQueued_2); LuaDLL.lua_setfield(L, -2, "CrossFadeQueued_2");
            LuaDLL.lua_pushstdcallcfunction(L, CrossFadeQueued_3); LuaDLL.lua_setfield(L, -2, "CrossFadeQueued_3");
            LuaDLL.lua_pushstdcallcfunction(L, CrossFadeQueued_4); LuaDLL.lua_setfield(L, -2, "CrossFadeQueued_4");
            LuaDLL.lua_pushstdcallcfunction(L, Stop); LuaDLL.lua_setfield(L, -2, "Stop");
            LuaDLL.lua_pushstdcallcfunction(L, Stop_2); LuaDLL.lua_setfield(L, -2, "Stop_2");
            LuaDLL.lua_pushstdcallcfunction(L, Rewind); LuaDLL.lua_setfield(L, -2, "Rewind");
            LuaDLL.lua_pushstdcallcfunction(L, Rewind_2); LuaDLL.lua_setfield(L, -2, "Rewind_2");
            LuaDLL.lua_pushstdcallcfunction(L, Sample); LuaDLL.lua_setfield(L, -2, "Sample");
            LuaDLL.lua_pushstdcallcfunction(L, SyncLayer); LuaDLL.lua_setfield(L, -2, "SyncLayer");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Stack goes from [T] to [T, T]; setglobal pops the copy, leaving [T] with mtAnimation
            // = T.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAnimation");
            // A second table P gets __index = T and becomes mtpAnimation, so a table whose
            // metatable is P passes missing keys on to T. The final pop leaves the stack as it was
            // on entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAnimation");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// mtAnimation must exist from Register, and mtpBehaviour must exist for the lookup chain
        /// to reach Behaviour's functions.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtAnimation");
            LuaDLL.lua_getglobal(L, "mtpBehaviour");
            // T's metatable becomes mtpBehaviour, so a key missing from T is looked up through
            // that table's __index. If mtpBehaviour is nil, Lua sets no metatable at all.
            LuaDLL.lua_setmetatable(L, -2);
            // The stack is now [T]. The new table M becomes the global Animation; it gets a name
            // and the __gc and __towatch handlers.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Animation");
            LuaDLL.lua_setfield(L, -2, "name");
            // __gc is the key Lua calls when it collects a userdata that has this table as its
            // metatable.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // A third table G is pushed, giving [T, M, G]. Each pushvalue -4 then reaches one slot
            // further up as the stack grows, so createcstable receives T, M and G.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Called with 3 arguments and 0 results. The function and its arguments are removed,
            // leaving [T, M, G].
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops G and makes it M's metatable, leaving [T, M].
            LuaDLL.lua_setmetatable(L, -2);
            // Pops M into the global Animation. The last pop removes T, so the stack ends as it
            // began.
            LuaDLL.lua_setglobal(L, "Animation");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
