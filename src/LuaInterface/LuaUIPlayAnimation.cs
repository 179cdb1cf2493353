/*
 * Exposes UIPlayAnimation's fields, its static current instance and Play to Lua as static
 * callbacks. Instance callbacks take the receiver from stack slot 1 and raise a Lua error through
 * LuaStatic.traceback and lua_error when that slot is not a UIPlayAnimation. Enum fields cross as
 * plain integers and flags as Lua booleans; the onFinished list is copied into a fresh 1-based Lua
 * array one way and into a new List the other. Register stores the accessors, Play, get_isnil and
 * unbind in the global mtUIPlayAnimation and wraps it as __index of mtpUIPlayAnimation. SetMtLink,
 * run afterwards, chains that table to mtpMonoBehaviour and builds the global UIPlayAnimation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIPlayAnimation: method table mtUIPlayAnimation (accessors get_/set_, methods, get_isnil, unbind) and the global "UIPlayAnimation".
    /// </summary>
    public class LuaUIPlayAnimation
    {
        /// <summary>
        /// This is the same dictionary object as LuaStatic.objs; get_isnil reads it with a userdata
        /// address as the key.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            // A missing receiver or one of another type makes the as-cast yield null. That case is
            // turned into a Lua error with a traceback rather than a dereference of null.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.target == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.target, "Animation");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // GetObj's result is hard-cast, so null passes through and clears target. An object of
            // another type throws InvalidCastException; set_animator follows the same rule.
            obj.target = (Animation)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_animator(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.animator == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.animator, "Animator");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_animator(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.animator = (Animator)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clipName(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.clipName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_clipName(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.clipName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_trigger(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Enum values leave as their underlying integer, so Lua code compares them against
            // numbers, not member names.
            LuaDLL.lua_pushinteger(L, (int)obj.trigger);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_trigger(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast back without a range check, so any value is accepted. For
            // example, 7 is stored as (AnimationOrTween.Trigger)7 even if no member has that
            // value; playDirection, ifDisabledOnPlay and disableWhenFinished follow the same rule.
            obj.trigger = (AnimationOrTween.Trigger)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_playDirection(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.playDirection);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_playDirection(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.playDirection = (AnimationOrTween.Direction)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_resetOnPlay(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.resetOnPlay);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_resetOnPlay(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean follows Lua truthiness: only nil and false give false. Passing 0
            // therefore sets resetOnPlay to true, and an omitted argument sets it to false;
            // clearSelection works the same way.
            obj.resetOnPlay = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clearSelection(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.clearSelection);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_clearSelection(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.clearSelection = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ifDisabledOnPlay(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.ifDisabledOnPlay);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ifDisabledOnPlay(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ifDisabledOnPlay = (AnimationOrTween.EnableCondition)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disableWhenFinished(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.disableWhenFinished);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disableWhenFinished(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.disableWhenFinished = (AnimationOrTween.DisableCondition)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onFinished(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // A new Lua array is built on each call, with list element i written to index i+1
            // through rawseti. A null delegate is stored as nil, which leaves a hole: a list [a,
            // null, b] yields t[1]=a, t[3]=b and no t[2]. A null onFinished returns an empty
            // table, the same as an empty list, and editing the returned table never changes
            // obj.onFinished.
            if (obj.onFinished != null) { int n = 0; foreach (var e in obj.onFinished) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "EventDelegate"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onFinished(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            List<EventDelegate> v = null;
            // A non-table argument, nil included, leaves v null and so sets onFinished to null.
            // For a table, lua_objlen gives n, and items 1..n are pushed with rawgeti, cast to
            // EventDelegate and popped one by one to keep the stack level; with n = 2 the loop
            // reads t[1] and then t[2]. The new list replaces the old one rather than merging into
            // it.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<EventDelegate>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((EventDelegate)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.onFinished = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // current is static, so this getter needs no receiver and reads nothing from the
            // stack.
            if (UIPlayAnimation.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UIPlayAnimation.current, "UIPlayAnimation");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // With no receiver, the value comes from slot 1, so a call made with colon syntax on
            // an instance would pass that instance as the new value. A null result clears current,
            // and another type throws InvalidCastException.
            UIPlayAnimation.current = (UIPlayAnimation)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // An omitted second argument is nil and so reads as false.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Play(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIPlayAnimation obj = Funcs.GetObj(L, 1) as UIPlayAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // dumped is created fresh for each call and passed to LuaDump.DumpValue together with
            // the object and its type name; return 1 reports one value from the stack top.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIPlayAnimation", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The userdata's address is the key. An address not in objs reports true, as does a
            // stored object that compares equal to null once cast to UIPlayAnimation.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIPlayAnimation)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The method table stays at index -1 while each callback is pushed and stored under
            // its name with setfield(-2). __towatch is left out of this table and goes into the
            // table SetMtLink builds.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_target); LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target); LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_animator); LuaDLL.lua_setfield(L, -2, "get_animator");
            LuaDLL.lua_pushstdcallcfunction(L, set_animator); LuaDLL.lua_setfield(L, -2, "set_animator");
            LuaDLL.lua_pushstdcallcfunction(L, get_clipName); LuaDLL.lua_setfield(L, -2, "get_clipName");
            LuaDLL.lua_pushstdcallcfunction(L, set_clipName); LuaDLL.lua_setfield(L, -2, "set_clipName");
            LuaDLL.lua_pushstdcallcfunction(L, get_trigger); LuaDLL.lua_setfield(L, -2, "get_trigger");
            LuaDLL.lua_pushstdcallcfunction(L, set_trigger); LuaDLL.lua_setfield(L, -2, "set_trigger");
            LuaDLL.lua_pushstdcallcfunction(L, get_playDirection); LuaDLL.lua_setfield(L, -2, "get_playDirection");
            LuaDLL.lua_pushstdcallcfunction(L, set_playDirection); LuaDLL.lua_setfield(L, -2, "set_playDirection");
            LuaDLL.lua_pushstdcallcfunction(L, get_resetOnPlay); LuaDLL.lua_setfield(L, -2, "get_resetOnPlay");
            LuaDLL.lua_pushstdcallcfunction(L, set_resetOnPlay); LuaDLL.lua_setfield(L, -2, "set_resetOnPlay");
            LuaDLL.lua_pushstdcallcfunction(L, get_clearSelection); LuaDLL.lua_setfield(L, -2, "get_clearSelection");
            LuaDLL.lua_pushstdcallcfunction(L, set_clearSelection); LuaDLL.lua_setfield(L, -2, "set_clearSelection");
            LuaDLL.lua_pushstdcallcfunction(L, get_ifDisabledOnPlay); LuaDLL.lua_setfield(L, -2, "get_ifDisabledOnPlay");
            LuaDLL.lua_pushstdcallcfunction(L, set_ifDisabledOnPlay); LuaDLL.lua_setfield(L, -2, "set_ifDisabledOnPlay");
            LuaDLL.lua_pushstdcallcfunction(L, get_disableWhenFinished); LuaDLL.lua_setfield(L, -2, "get_disableWhenFinished");
            LuaDLL.lua_pushstdcallcfunction(L, set_disableWhenFinished); LuaDLL.lua_setfield(L, -2, "set_disableWhenFinished");
            LuaDLL.lua_pushstdcallcfunction(L, get_onFinished); LuaDLL.lua_setfield(L, -2, "get_onFinished");
            LuaDLL.lua_pushstdcallcfunction(L, set_onFinished); LuaDLL.lua_setfield(L, -2, "set_onFinished");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, Play); LuaDLL.lua_setfield(L, -2, "Play");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal consumes the copy made by pushvalue, so the method table is still on the
            // stack to become the __index of the new mtpUIPlayAnimation table. The final pop
            // removes it, and the stack ends where it began.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIPlayAnimation");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIPlayAnimation");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // mtpMonoBehaviour becomes the metatable of mtUIPlayAnimation, so names not found
            // among these callbacks fall through to mtpMonoBehaviour's __index. This is why
            // Register must already have set the mtUIPlayAnimation global.
            LuaDLL.lua_getglobal(L, "mtUIPlayAnimation");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIPlayAnimation");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // The stack now holds the method table, the table M carrying name, __gc and __towatch,
            // an empty table G and createcstable. Each pushvalue(L, -4) lands on the next of the
            // three because the previous push moved the top, so pcall runs createcstable(method
            // table, M, G) and keeps no results.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // setmetatable pops G and makes it M's metatable, setglobal publishes M as
            // UIPlayAnimation, and the pop drops the method table fetched at the start.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIPlayAnimation");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
