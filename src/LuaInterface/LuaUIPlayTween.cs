/*
 * Exposes UIPlayTween's target, group, trigger, direction, reset and enable/disable settings, the
 * onFinished callback list, the static current instance and Play to Lua as static C callbacks.
 * Every instance callback resolves the component from stack slot 1 and raises a Lua error when
 * that fails. Getters push one value and return 1, while setters read slot 2 and return 0.
 * Register builds the method table and publishes it as mtUIPlayTween, together with a proxy
 * mtpUIPlayTween whose __index points back at it. SetMtLink, run after Register, parents that
 * table under mtpMonoBehaviour and creates the global UIPlayTween hook table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIPlayTween: method table mtUIPlayTween (accessors get_/set_, methods, get_isnil, unbind) and the global "UIPlayTween".
    /// </summary>
    public class LuaUIPlayTween
    {
        /// <summary>
        /// Shares the dictionary instance held by LuaStatic.objs. get_isnil uses it to map a
        /// userdata address, converted to a long, back to the C# object.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// The attribute makes the static method callable from native Lua. Values go in and out
        /// only through the stack of L.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_tweenTarget(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            // If slot 1 does not resolve to a UIPlayTween, the call reports "nullobj call" with a
            // traceback and raises a Lua error, leaving the component untouched.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null target becomes Lua nil. Otherwise the GameObject is wrapped by
            // addGameObject2Lua under the name "GameObject".
            if (obj.tweenTarget == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.tweenTarget, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_tweenTarget(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null from GetObj clears the target, and any non-GameObject makes the cast throw
            // InvalidCastException.
            obj.tweenTarget = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_tweenGroup(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // tweenGroup is a plain int and needs no conversion.
            LuaDLL.lua_pushinteger(L, obj.tweenGroup);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_tweenGroup(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any integer is accepted unchecked. Under the standard Lua API a non-number reads as
            // 0, which sets the group to 0.
            obj.tweenGroup = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_trigger(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // AnimationOrTween.Trigger is pushed as its underlying int value.
            LuaDLL.lua_pushinteger(L, (int)obj.trigger);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_trigger(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast to AnimationOrTween.Trigger without validation, so an
            // out-of-range number such as 99 is stored as-is.
            obj.trigger = (AnimationOrTween.Trigger)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_playDirection(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // playDirection is sent to Lua as the integer value of AnimationOrTween.Direction.
            LuaDLL.lua_pushinteger(L, (int)obj.playDirection);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_playDirection(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The cast does no range check, so any integer, negative ones included, becomes a
            // Direction value.
            obj.playDirection = (AnimationOrTween.Direction)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_resetOnPlay(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The C# bool maps directly to a Lua boolean.
            LuaDLL.lua_pushboolean(L, obj.resetOnPlay);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_resetOnPlay(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies here: only nil and false give false, so a script passing 0 or
            // an empty string enables resetOnPlay.
            obj.resetOnPlay = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_resetIfDisabled(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Reads resetIfDisabled without side effects.
            LuaDLL.lua_pushboolean(L, obj.resetIfDisabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_resetIfDisabled(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // As with resetOnPlay, a missing argument counts as nil and therefore as false.
            obj.resetIfDisabled = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ifDisabledOnPlay(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // AnimationOrTween.EnableCondition crosses to Lua as an int.
            LuaDLL.lua_pushinteger(L, (int)obj.ifDisabledOnPlay);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ifDisabledOnPlay(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is reinterpreted as an EnableCondition without checking that it names a
            // defined member.
            obj.ifDisabledOnPlay = (AnimationOrTween.EnableCondition)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disableWhenFinished(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // disableWhenFinished is pushed as the int value of AnimationOrTween.DisableCondition.
            LuaDLL.lua_pushinteger(L, (int)obj.disableWhenFinished);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disableWhenFinished(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The value is stored as whatever DisableCondition the integer maps to, with no
            // validation.
            obj.disableWhenFinished = (AnimationOrTween.DisableCondition)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_includeChildren(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // includeChildren maps directly to a Lua boolean.
            LuaDLL.lua_pushboolean(L, obj.includeChildren);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_includeChildren(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Only nil or false clear includeChildren; every other Lua value sets it.
            obj.includeChildren = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onFinished(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new table is built on every call, so editing it in Lua leaves onFinished unchanged
            // until set_onFinished is called. A null list yields an empty table rather than nil.
            LuaDLL.lua_newtable(L);
            // Entries are stored under 1, 2, 3, and so on, in list order. A null delegate pushes
            // nil, which leaves its slot empty. For a list [a, null, c], the table holds t[1]=a
            // and t[3]=c.
            if (obj.onFinished != null) { int n = 0; foreach (var e in obj.onFinished) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "EventDelegate"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onFinished(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            List<EventDelegate> v = null;
            // Only a table argument produces a list. Its first lua_objlen entries are read at
            // indices 1..n, each converted with GetObj and cast to EventDelegate, then popped to
            // keep the stack level. A non-table argument leaves v null.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<EventDelegate>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((EventDelegate)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            // The whole list is replaced, not merged. Passing nil or a non-table sets onFinished
            // to null, and an empty table sets it to an empty list.
            obj.onFinished = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // Reads the static UIPlayTween.current, so no instance argument is checked. A null
            // current becomes Lua nil.
            if (UIPlayTween.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UIPlayTween.current, "UIPlayTween");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // Takes the new static value from slot 1, unlike the instance setters, which read slot
            // 2. Any non-UIPlayTween object makes the cast throw.
            UIPlayTween.current = (UIPlayTween)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Play's single flag comes from slot 2 by Lua truthiness, so omitting it passes false.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Play(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIPlayTween obj = Funcs.GetObj(L, 1) as UIPlayTween;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Each dump starts with a fresh dictionary and depth 0, above a newly pushed table.
            // The callback returns whatever sits on top of the stack after DumpValue.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIPlayTween", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An address absent from objs reports true. A found entry is tested with UIPlayTween's
            // == against null, which also catches destroyed UnityEngine.Object instances.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIPlayTween)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Every lua_setfield pops the function just pushed, so the method table stays at -2
            // throughout. Play is stored under its own name beside the get_/set_ accessors.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_tweenTarget); LuaDLL.lua_setfield(L, -2, "get_tweenTarget");
            LuaDLL.lua_pushstdcallcfunction(L, set_tweenTarget); LuaDLL.lua_setfield(L, -2, "set_tweenTarget");
            LuaDLL.lua_pushstdcallcfunction(L, get_tweenGroup); LuaDLL.lua_setfield(L, -2, "get_tweenGroup");
            LuaDLL.lua_pushstdcallcfunction(L, set_tweenGroup); LuaDLL.lua_setfield(L, -2, "set_tweenGroup");
            LuaDLL.lua_pushstdcallcfunction(L, get_trigger); LuaDLL.lua_setfield(L, -2, "get_trigger");
            LuaDLL.lua_pushstdcallcfunction(L, set_trigger); LuaDLL.lua_setfield(L, -2, "set_trigger");
            LuaDLL.lua_pushstdcallcfunction(L, get_playDirection); LuaDLL.lua_setfield(L, -2, "get_playDirection");
            LuaDLL.lua_pushstdcallcfunction(L, set_playDirection); LuaDLL.lua_setfield(L, -2, "set_playDirection");
            LuaDLL.lua_pushstdcallcfunction(L, get_resetOnPlay); LuaDLL.lua_setfield(L, -2, "get_resetOnPlay");
            LuaDLL.lua_pushstdcallcfunction(L, set_resetOnPlay); LuaDLL.lua_setfield(L, -2, "set_resetOnPlay");
            LuaDLL.lua_pushstdcallcfunction(L, get_resetIfDisabled); LuaDLL.lua_setfield(L, -2, "get_resetIfDisabled");
            LuaDLL.lua_pushstdcallcfunction(L, set_resetIfDisabled); LuaDLL.lua_setfield(L, -2, "set_resetIfDisabled");
            LuaDLL.lua_pushstdcallcfunction(L, get_ifDisabledOnPlay); LuaDLL.lua_setfield(L, -2, "get_ifDisabledOnPlay");
            LuaDLL.lua_pushstdcallcfunction(L, set_ifDisabledOnPlay); LuaDLL.lua_setfield(L, -2, "set_ifDisabledOnPlay");
            LuaDLL.lua_pushstdcallcfunction(L, get_disableWhenFinished); LuaDLL.lua_setfield(L, -2, "get_disableWhenFinished");
            LuaDLL.lua_pushstdcallcfunction(L, set_disableWhenFinished); LuaDLL.lua_setfield(L, -2, "set_disableWhenFinished");
            LuaDLL.lua_pushstdcallcfunction(L, get_includeChildren); LuaDLL.lua_setfield(L, -2, "get_includeChildren");
            LuaDLL.lua_pushstdcallcfunction(L, set_includeChildren); LuaDLL.lua_setfield(L, -2, "set_includeChildren");
            LuaDLL.lua_pushstdcallcfunction(L, get_onFinished); LuaDLL.lua_setfield(L, -2, "get_onFinished");
            LuaDLL.lua_pushstdcallcfunction(L, set_onFinished); LuaDLL.lua_setfield(L, -2, "set_onFinished");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, Play); LuaDLL.lua_setfield(L, -2, "Play");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The method table is duplicated for setglobal. A proxy is created with __index
            // pointing to it and published as mtpUIPlayTween. The final pop leaves the stack as it
            // was on entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIPlayTween");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIPlayTween");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Makes mtpMonoBehaviour the metatable of mtUIPlayTween, so lookups not found here
            // continue through that proxy. If that global is unset when this runs, getglobal
            // pushes nil and the chain is not linked.
            LuaDLL.lua_getglobal(L, "mtUIPlayTween");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // This hook table collects name, __gc and __towatch, and becomes the global
            // UIPlayTween.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIPlayTween");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // With the stack holding the method table, the hook table, the new table and
            // createcstable, three pushvalue(-4) calls copy those first three in order. The pcall
            // passes them as three arguments and expects no results.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the new table and sets it as the hook table's metatable. setglobal then stores
            // the hook table as UIPlayTween, and the last pop removes the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIPlayTween");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
