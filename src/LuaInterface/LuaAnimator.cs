/*
 * Exposes Unity Animator to Lua through C callbacks of one shape: the receiver comes from stack
 * slot 1 via Funcs.GetObj, a failed lookup raises a Lua error, arguments follow from slot 2, and
 * each callback returns how many values it pushed. Overloads of one Unity method become separate
 * names with numeric suffixes, because the Lua side picks a callback by key, not by argument
 * types. Register publishes the callbacks as global mtAnimator and a proxy mtpAnimator. SetMtLink,
 * run afterwards, chains mtAnimator to mtpBehaviour and creates the global Animator table through
 * createcstable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Animator: method table mtAnimator (accessors get_/set_, methods, get_isnil, unbind) and the global "Animator".
    /// </summary>
    public class LuaAnimator
    {
        /// <summary>
        /// Shares LuaStatic.objs by reference; get_isnil uses it to map a userdata address back to
        /// its Animator.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_speed(IntPtr L)
        {
            // The as-cast yields null for an absent or non-Animator object, and
            // UnityEngine.Object's == also treats a destroyed Animator as null, so all three cases
            // land in the guard.
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            // lua_error is not expected to return; the return 1 only gives this path a value. The
            // same guard opens every instance callback below.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.speed);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_speed(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Narrowed from double to float; 0 freezes playback, and a negative value is passed
            // through unchanged by this code.
            obj.speed = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_runtimeAnimatorController(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null or destroyed controller becomes Lua nil; otherwise the object is pushed under
            // the type name RuntimeAnimatorController.
            if (obj.runtimeAnimatorController == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.runtimeAnimatorController, "RuntimeAnimatorController");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_runtimeAnimatorController(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Direct cast: a null from GetObj clears the controller, while an object of another
            // type throws InvalidCastException instead of taking the traceback path.
            obj.runtimeAnimatorController = (RuntimeAnimatorController)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_applyRootMotion(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.applyRootMotion);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_applyRootMotion(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Only nil and false turn root motion off; a Lua 0 counts as true.
            obj.applyRootMotion = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cullingMode(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Enum codes cross as plain integers in both directions, with no range check on the
            // way in.
            LuaDLL.lua_pushinteger(L, (int)obj.cullingMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cullingMode(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.cullingMode = (AnimatorCullingMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_updateMode(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.updateMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_updateMode(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any integer is cast to AnimatorUpdateMode unchecked, so Lua has to pass valid
            // numeric codes.
            obj.updateMode = (AnimatorUpdateMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_layerCount(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only: Register exposes no setter for layerCount.
            LuaDLL.lua_pushinteger(L, obj.layerCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int StringToHash(IntPtr L)
        {
            // Static, so slot 1 holds the string itself rather than a receiver and Lua calls it
            // with a dot; with colon syntax the Animator would sit in slot 1 instead of the name.
            string a1 = LuaDLL.lua_tostring(L, 1);
            int r = Animator.StringToHash(a1);
            // The hash is the kind of value Play_4 reads from slot 2, so a state name can be
            // hashed once and reused.
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetBool(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // Parameter name comes from slot 2 and the value from slot 3; an omitted value reads
            // as false.
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            obj.SetBool(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetBool(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            bool r = obj.GetBool(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetFloat(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            obj.SetFloat(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetFloat_2(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // SetFloat_2 maps to the damped overload: value, dampTime and deltaTime in slots 3 to
            // 5, so Lua supplies the frame delta itself.
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            float a4 = (float)LuaDLL.lua_tonumber(L, 5);
            obj.SetFloat(a1, a2, a3, a4);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetFloat(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            float r = obj.GetFloat(a1);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetInteger(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            obj.SetInteger(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetInteger(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            int r = obj.GetInteger(a1);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetTrigger(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // A trigger set here stays set until a transition consumes it or ResetTrigger clears
            // it.
            obj.SetTrigger(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResetTrigger(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            obj.ResetTrigger(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // Play takes a state name; Play_2 adds a layer in slot 3, Play_3 also a normalized
            // start time in slot 4, and Play_4 takes an integer hash instead of a name.
            obj.Play(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play_2(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            obj.Play(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play_3(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            // The start time is normalized: 0.5 starts the state halfway through its length.
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            obj.Play(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Play_4(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is read as an integer hash, not looked up as a name, so Lua passes a value
            // from StringToHash.
            int a1 = LuaDLL.lua_tointeger(L, 2);
            obj.Play(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CrossFade(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // The second argument is the transition duration, narrowed to float; CrossFade_2 adds
            // a layer index in slot 4.
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            obj.CrossFade(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CrossFade_2(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            int a3 = LuaDLL.lua_tointeger(L, 4);
            obj.CrossFade(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Rebind(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Rebind();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetCurrentAnimatorStateInfo(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            // AnimatorStateInfo is a struct, so r is a copy taken at this moment; the Lua value
            // does not follow the state as it advances, and Lua must call again for fresh data.
            AnimatorStateInfo r = obj.GetCurrentAnimatorStateInfo(a1);
            LuaStatic.addGameObject2Lua(L, r, "AnimatorStateInfo");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetNextAnimatorStateInfo(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            // Same snapshot rule as the current-state call, taken for the state being transitioned
            // to on the layer in slot 2.
            AnimatorStateInfo r = obj.GetNextAnimatorStateInfo(a1);
            LuaStatic.addGameObject2Lua(L, r, "AnimatorStateInfo");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsInTransition(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            // The layer index is passed on without a bounds check here; meaningful values run from
            // 0 to layerCount minus 1.
            bool r = obj.IsInTransition(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            Animator obj = Funcs.GetObj(L, 1) as Animator;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh visited map per call, so no dump state carries over between watches; the new
            // table below is the single returned value.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Animator", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // A missing entry, including a non-userdata slot 1 whose address is zero, reports
            // true. A found entry is tested with Animator's == through the cast, so a destroyed
            // Animator also reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Animator)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Each setfield at -2 stores the just-pushed function into the method table under its
            // Lua name; line order does not matter, but a repeated name would overwrite the
            // earlier entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_speed); LuaDLL.lua_setfield(L, -2, "get_speed");
            LuaDLL.lua_pushstdcallcfunction(L, set_speed); LuaDLL.lua_setfield(L, -2, "set_speed");
            LuaDLL.lua_pushstdcallcfunction(L, get_runtimeAnimatorController); LuaDLL.lua_setfield(L, -2, "get_runtimeAnimatorController");
            LuaDLL.lua_pushstdcallcfunction(L, set_runtimeAnimatorController); LuaDLL.lua_setfield(L, -2, "set_runtimeAnimatorController");
            LuaDLL.lua_pushstdcallcfunction(L, get_applyRootMotion); LuaDLL.lua_setfield(L, -2, "get_applyRootMotion");
            LuaDLL.lua_pushstdcallcfunction(L, set_applyRootMotion); LuaDLL.lua_setfield(L, -2, "set_applyRootMotion");
            LuaDLL.lua_pushstdcallcfunction(L, get_cullingMode); LuaDLL.lua_setfield(L, -2, "get_cullingMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_cullingMode); LuaDLL.lua_setfield(L, -2, "set_cullingMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_updateMode); LuaDLL.lua_setfield(L, -2, "get_updateMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_updateMode); LuaDLL.lua_setfield(L, -2, "set_updateMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_layerCount); LuaDLL.lua_setfield(L, -2, "get_layerCount");
            LuaDLL.lua_pushstdcallcfunction(L, StringToHash); LuaDLL.lua_setfield(L, -2, "StringToHash");
            LuaDLL.lua_pushstdcallcfunction(L, SetBool); LuaDLL.lua_setfield(L, -2, "SetBool");
            LuaDLL.lua_pushstdcallcfunction(L, GetBool); LuaDLL.lua_setfield(L, -2, "GetBool");
            LuaDLL.lua_pushstdcallcfunction(L, SetFloat); LuaDLL.lua_setfield(L, -2, "SetFloat");
            LuaDLL.lua_pushstdcallcfunction(L, SetFloat_2); LuaDLL.lua_setfield(L, -2, "SetFloat_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetFloat); LuaDLL.lua_setfield(L, -2, "GetFloat");
            LuaDLL.lua_pushstdcallcfunction(L, SetInteger); LuaDLL.lua_setfield(L, -2, "SetInteger");
            LuaDLL.lua_pushstdcallcfunction(L, GetInteger); LuaDLL.lua_setfield(L, -2, "GetInteger");
            LuaDLL.lua_pushstdcallcfunction(L, SetTrigger); LuaDLL.lua_setfield(L, -2, "SetTrigger");
            LuaDLL.lua_pushstdcallcfunction(L, ResetTrigger); LuaDLL.lua_setfield(L, -2, "ResetTrigger");
            LuaDLL.lua_pushstdcallcfunction(L, Play); LuaDLL.lua_setfield(L, -2, "Play");
            LuaDLL.lua_pushstdcallcfunction(L, Play_2); LuaDLL.lua_setfield(L, -2, "Play_2");
            LuaDLL.lua_pushstdcallcfunction(L, Play_3); LuaDLL.lua_setfield(L, -2, "Play_3");
            LuaDLL.lua_pushstdcallcfunction(L, Play_4); LuaDLL.lua_setfield(L, -2, "Play_4");
            LuaDLL.lua_pushstdcallcfunction(L, CrossFade); LuaDLL.lua_setfield(L, -2, "CrossFade");
            LuaDLL.lua_pushstdcallcfunction(L, CrossFade_2); LuaDLL.lua_setfield(L, -2, "CrossFade_2");
            LuaDLL.lua_pushstdcallcfunction(L, Rebind); LuaDLL.lua_setfield(L, -2, "Rebind");
            LuaDLL.lua_pushstdcallcfunction(L, GetCurrentAnimatorStateInfo); LuaDLL.lua_setfield(L, -2, "GetCurrentAnimatorStateInfo");
            LuaDLL.lua_pushstdcallcfunction(L, GetNextAnimatorStateInfo); LuaDLL.lua_setfield(L, -2, "GetNextAnimatorStateInfo");
            LuaDLL.lua_pushstdcallcfunction(L, IsInTransition); LuaDLL.lua_setfield(L, -2, "IsInTransition");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is LuaStatic's shared handler rather than a callback defined in this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicated so setglobal can consume one copy while the method table stays for the
            // proxy step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAnimator");
            // A table with mtpAnimator as its metatable falls back to mtAnimator through __index,
            // the same pattern SetMtLink below relies on for mtpBehaviour. The final pop drops the
            // method table, leaving the stack as it was.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAnimator");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Order matters: Register must already have set mtAnimator, and mtpBehaviour must
            // exist, since a nil there would leave mtAnimator without a metatable.
            LuaDLL.lua_getglobal(L, "mtAnimator");
            LuaDLL.lua_getglobal(L, "mtpBehaviour");
            // With mtpBehaviour as its metatable, a key missing from mtAnimator is looked up
            // through mtpBehaviour's __index, so members reachable that way also answer on an
            // Animator.
            LuaDLL.lua_setmetatable(L, -2);
            // The new table T gets name, __gc and __towatch; __gc routes collection of the Lua
            // value to LuaStatic.GameObjectGC.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Animator");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // The stack becomes mtAnimator, T, U, createcstable; three pushvalue(-4) calls copy
            // mtAnimator, T and U as its arguments, and pcall pops them together with the
            // function, keeping no results.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // U becomes T's metatable, T becomes the global Animator, and the last pop removes
            // mtAnimator, restoring the stack height.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Animator");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
