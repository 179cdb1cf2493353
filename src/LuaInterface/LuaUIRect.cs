/*
 * Exposes a UIRect component to Lua through static callbacks. Each callback reads the receiver
 * from stack slot 1, checks it, then reads or writes one member or calls one method, pushing any
 * result. Register collects the callbacks into a method table stored as the global mtUIRect, and
 * builds mtpUIRect, whose __index points at that table. SetMtLink must run after Register. It
 * chains mtUIRect under mtpMonoBehaviour, so keys missing from mtUIRect are resolved through
 * mtpMonoBehaviour's __index, and it publishes a global UIRect table carrying a name, a __gc
 * handler and __towatch. Objects cross between Lua and C# through Funcs.GetObj and
 * LuaStatic.addGameObject2Lua.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIRect: method table mtUIRect (accessors get_/set_, methods, get_isnil, unbind) and the global "UIRect".
    /// </summary>
    public class LuaUIRect
    {
        /// <summary>
        /// Holds the dictionary that LuaStatic.objs referred to when this class was initialized,
        /// keyed by a userdata address as Int64. Within this class only get_isnil reads it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_leftAnchor(IntPtr L)
        {
            // The as cast turns both a missing object and an object of another type into null, so
            // either case takes the error path below instead of throwing InvalidCastException.
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            // LuaStatic.traceback is given the "nullobj call" message and then a Lua error is
            // raised. The return value is only used if lua_error comes back. Every other callback
            // here that takes a receiver repeats this check.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null anchor becomes nil. Otherwise the object is pushed with the "AnchorPoint"
            // type name, just as the other object getters pass their own type names.
            if (obj.leftAnchor == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.leftAnchor, "AnchorPoint");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_leftAnchor(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This is a hard cast, unlike the as cast on the receiver, so a value of another type
            // throws InvalidCastException. A null result from Funcs.GetObj is stored as null and
            // clears the anchor.
            obj.leftAnchor = (UIRect.AnchorPoint)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rightAnchor(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.rightAnchor == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.rightAnchor, "AnchorPoint");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_rightAnchor(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.rightAnchor = (UIRect.AnchorPoint)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bottomAnchor(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.bottomAnchor == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.bottomAnchor, "AnchorPoint");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bottomAnchor(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.bottomAnchor = (UIRect.AnchorPoint)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_topAnchor(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.topAnchor == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.topAnchor, "AnchorPoint");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_topAnchor(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.topAnchor = (UIRect.AnchorPoint)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_updateAnchors(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum goes to Lua as its underlying integer, and set_updateAnchors reverses this.
            LuaDLL.lua_pushinteger(L, (int)obj.updateAnchors);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_updateAnchors(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any integer is accepted, because casting an int to an enum does not check that it
            // names a member. A non-numeric argument reads as 0 in standard Lua.
            obj.updateAnchors = (UIRect.AnchorUpdate)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_finalAlpha(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.finalAlpha);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_finalAlpha(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber yields a double, so the cast to float rounds it. For example, 0.1 is
            // stored as the nearest float, about 0.100000001.
            obj.finalAlpha = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cachedGameObject(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only from Lua: Register adds no setter for this, cachedTransform, anchorCamera,
            // the anchoring flags, parent, root or the corner arrays.
            if (obj.cachedGameObject == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.cachedGameObject, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cachedTransform(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.cachedTransform == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.cachedTransform, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_anchorCamera(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.anchorCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.anchorCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isFullyAnchored(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isFullyAnchored);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isAnchoredHorizontally(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isAnchoredHorizontally);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isAnchoredVertically(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isAnchoredVertically);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_canBeAnchored(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.canBeAnchored);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isAnchored(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isAnchored);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_parent(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The parent is tagged as "UIRect" and root as "UIRoot", so each gets the wrapper type
            // of its own class.
            if (obj.parent == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.parent, "UIRect");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_root(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.root == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.root, "UIRoot");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_alpha(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.alpha);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_alpha(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This uses the same double-to-float narrowing as set_finalAlpha.
            obj.alpha = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localCorners(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The table is created before the null test, so a null array still returns an empty
            // table, never nil.
            LuaDLL.lua_newtable(L);
            // Each Vector3 is pushed by WriteVector3ToLua and then popped into the next 1-based
            // slot of the table at -2. An array of four corners lands at keys 1, 2, 3 and 4.
            if (obj.localCorners != null) { int n = 0; foreach (var e in obj.localCorners) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldCorners(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // This uses the same layout as get_localCorners, including the empty table for a null
            // array.
            if (obj.worldCorners != null) { int n = 0; foreach (var e in obj.worldCorners) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateFinalAlpha(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The int argument comes from slot 2 because slot 1 holds the receiver.
            int a1 = LuaDLL.lua_tointeger(L, 2);
            float r = obj.CalculateFinalAlpha(a1);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Invalidate(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean treats only nil and false as false. Passing 0 therefore gives true,
            // and a missing argument gives false.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Invalidate(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ParentHasChanged(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ParentHasChanged();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResetAnchors(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ResetAnchors();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateAnchors(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.UpdateAnchors();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetAnchor(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This is a hard cast of slot 2, so an object that is not a Transform throws
            // InvalidCastException.
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            obj.SetAnchor(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIRect obj = Funcs.GetObj(L, 1) as UIRect;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary is made per call, so nothing recorded while dumping carries over
            // between watches.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The new table stays on the stack and is the single value returned. DumpValue starts
            // at depth 0 with it on top.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIRect", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The key is the userdata's address. A found entry is compared through UIRect's static
            // type, so UnityEngine.Object's overloaded == also reports a destroyed component as
            // nil. An unknown address counts as nil too, and no error is raised for it.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIRect)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Builds the method table. Each pair pushes a callback and then stores it under its
            // key, which pops the function again.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_leftAnchor); LuaDLL.lua_setfield(L, -2, "get_leftAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, set_leftAnchor); LuaDLL.lua_setfield(L, -2, "set_leftAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, get_rightAnchor); LuaDLL.lua_setfield(L, -2, "get_rightAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, set_rightAnchor); LuaDLL.lua_setfield(L, -2, "set_rightAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, get_bottomAnchor); LuaDLL.lua_setfield(L, -2, "get_bottomAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, set_bottomAnchor); LuaDLL.lua_setfield(L, -2, "set_bottomAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, get_topAnchor); LuaDLL.lua_setfield(L, -2, "get_topAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, set_topAnchor); LuaDLL.lua_setfield(L, -2, "set_topAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, get_updateAnchors); LuaDLL.lua_setfield(L, -2, "get_updateAnchors");
            LuaDLL.lua_pushstdcallcfunction(L, set_updateAnchors); LuaDLL.lua_setfield(L, -2, "set_updateAnchors");
            LuaDLL.lua_pushstdcallcfunction(L, get_finalAlpha); LuaDLL.lua_setfield(L, -2, "get_finalAlpha");
            LuaDLL.lua_pushstdcallcfunction(L, set_finalAlpha); LuaDLL.lua_setfield(L, -2, "set_finalAlpha");
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedGameObject); LuaDLL.lua_setfield(L, -2, "get_cachedGameObject");
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedTransform); LuaDLL.lua_setfield(L, -2, "get_cachedTransform");
            LuaDLL.lua_pushstdcallcfunction(L, get_anchorCamera); LuaDLL.lua_setfield(L, -2, "get_anchorCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_isFullyAnchored); LuaDLL.lua_setfield(L, -2, "get_isFullyAnchored");
            LuaDLL.lua_pushstdcallcfunction(L, get_isAnchoredHorizontally); LuaDLL.lua_setfield(L, -2, "get_isAnchoredHorizontally");
            LuaDLL.lua_pushstdcallcfunction(L, get_isAnchoredVertically); LuaDLL.lua_setfield(L, -2, "get_isAnchoredVertically");
            LuaDLL.lua_pushstdcallcfunction(L, get_canBeAnchored); LuaDLL.lua_setfield(L, -2, "get_canBeAnchored");
            LuaDLL.lua_pushstdcallcfunction(L, get_isAnchored); LuaDLL.lua_setfield(L, -2, "get_isAnchored");
            LuaDLL.lua_pushstdcallcfunction(L, get_parent); LuaDLL.lua_setfield(L, -2, "get_parent");
            LuaDLL.lua_pushstdcallcfunction(L, get_root); LuaDLL.lua_setfield(L, -2, "get_root");
            LuaDLL.lua_pushstdcallcfunction(L, get_alpha); LuaDLL.lua_setfield(L, -2, "get_alpha");
            LuaDLL.lua_pushstdcallcfunction(L, set_alpha); LuaDLL.lua_setfield(L, -2, "set_alpha");
            LuaDLL.lua_pushstdcallcfunction(L, get_localCorners); LuaDLL.lua_setfield(L, -2, "get_localCorners");
            LuaDLL.lua_pushstdcallcfunction(L, get_worldCorners); LuaDLL.lua_setfield(L, -2, "get_worldCorners");
            LuaDLL.lua_pushstdcallcfunction(L, CalculateFinalAlpha); LuaDLL.lua_setfield(L, -2, "CalculateFinalAlpha");
            LuaDLL.lua_pushstdcallcfunction(L, Invalidate); LuaDLL.lua_setfield(L, -2, "Invalidate");
            LuaDLL.lua_pushstdcallcfunction(L, ParentHasChanged); LuaDLL.lua_setfield(L, -2, "ParentHasChanged");
            LuaDLL.lua_pushstdcallcfunction(L, ResetAnchors); LuaDLL.lua_setfield(L, -2, "ResetAnchors");
            LuaDLL.lua_pushstdcallcfunction(L, UpdateAnchors); LuaDLL.lua_setfield(L, -2, "UpdateAnchors");
            LuaDLL.lua_pushstdcallcfunction(L, SetAnchor); LuaDLL.lua_setfield(L, -2, "SetAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to LuaStatic.removeGameObjectFrameCache, the same function the other
            // bindings use for that key.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by setglobal, leaving the method table on the stack. The new
            // table gets __index pointing at it and becomes mtpUIRect. The final pop leaves the
            // stack as it was on entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIRect");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIRect");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Precondition: Register must already have set mtUIRect. setmetatable pops
            // mtpMonoBehaviour and makes it mtUIRect's metatable.
            LuaDLL.lua_getglobal(L, "mtUIRect");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // Builds the table that will be published as the global UIRect, giving it name, __gc
            // and __towatch fields.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIRect");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue(-4) reaches one slot further down than a fixed index would, because
            // the previous push grew the stack. Starting from [mt, named, third, createcstable],
            // the three calls copy mt, named and third in that order as the arguments.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable with three arguments and no results, leaving [mt, named, third]
            // on the stack.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the third table and makes it the metatable of the named table. setglobal then
            // publishes that named table as UIRect, and the last pop removes mtUIRect.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIRect");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
