/*
 * Lets Lua scripts read and write a TweenRotation360's from, to, cachedTransform and value, and
 * inspect it through __towatch. The method table holds only these accessors, get_isnil and unbind.
 * Each accessor resolves the receiver from stack index 1 and raises a Lua error if it is not a
 * TweenRotation360. from and to move as Vector3 through LuaStatic's helpers, and value moves as a
 * wrapped Quaternion. SetMtLink needs Register to have published mtTweenRotation360 first, and it
 * chains that table to mtpUITweener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for TweenRotation360: method table mtTweenRotation360 (accessors get_/set_, methods, get_isnil, unbind) and the global "TweenRotation360".
    /// </summary>
    public class LuaTweenRotation360
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, keyed by userdata address, and read by
        /// get_isnil.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_from(IntPtr L)
        {
            TweenRotation360 obj = Funcs.GetObj(L, 1) as TweenRotation360;
            // A missing or wrong-typed receiver becomes null through "as" and is reported as a Lua
            // error with a traceback.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.from);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_from(IntPtr L)
        {
            TweenRotation360 obj = Funcs.GetObj(L, 1) as TweenRotation360;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.from = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_to(IntPtr L)
        {
            TweenRotation360 obj = Funcs.GetObj(L, 1) as TweenRotation360;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.to);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_to(IntPtr L)
        {
            TweenRotation360 obj = Funcs.GetObj(L, 1) as TweenRotation360;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.to = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cachedTransform(IntPtr L)
        {
            TweenRotation360 obj = Funcs.GetObj(L, 1) as TweenRotation360;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Returns nil for a null transform; otherwise the transform is wrapped under the class
            // name "Transform".
            if (obj.cachedTransform == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.cachedTransform, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cachedTransform(IntPtr L)
        {
            TweenRotation360 obj = Funcs.GetObj(L, 1) as TweenRotation360;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A plain cast, so a non-Transform argument throws InvalidCastException.
            obj.cachedTransform = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            TweenRotation360 obj = Funcs.GetObj(L, 1) as TweenRotation360;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Passed as a wrapped object named "Quaternion", the form set_value reads back.
            LuaStatic.addGameObject2Lua(L, obj.value, "Quaternion");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_value(IntPtr L)
        {
            TweenRotation360 obj = Funcs.GetObj(L, 1) as TweenRotation360;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil stores the all-zero Quaternion rather than the identity (0,0,0,1); other values
            // must unbox to Quaternion.
            obj.value = (LuaDLL.lua_isnoneornil(L, 2) ? default(Quaternion) : (Quaternion)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            TweenRotation360 obj = Funcs.GetObj(L, 1) as TweenRotation360;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dumped map per call; the stack top after DumpValue is returned.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "TweenRotation360", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An unknown address reports true; a known one reports whether the stored object, cast
            // to TweenRotation360, equals null.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (TweenRotation360)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_from); LuaDLL.lua_setfield(L, -2, "get_from");
            LuaDLL.lua_pushstdcallcfunction(L, set_from); LuaDLL.lua_setfield(L, -2, "set_from");
            LuaDLL.lua_pushstdcallcfunction(L, get_to); LuaDLL.lua_setfield(L, -2, "get_to");
            LuaDLL.lua_pushstdcallcfunction(L, set_to); LuaDLL.lua_setfield(L, -2, "set_to");
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedTransform); LuaDLL.lua_setfield(L, -2, "get_cachedTransform");
            LuaDLL.lua_pushstdcallcfunction(L, set_cachedTransform); LuaDLL.lua_setfield(L, -2, "set_cachedTransform");
            LuaDLL.lua_pushstdcallcfunction(L, get_value); LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value); LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy becomes mtTweenRotation360, and the original becomes __index of
            // mtpTweenRotation360 before being popped.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTweenRotation360");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTweenRotation360");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtTweenRotation360");
            LuaDLL.lua_getglobal(L, "mtpUITweener");
            // Missing keys now fall through to mtpUITweener's __index, or the metatable is cleared
            // if that global is nil.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "TweenRotation360");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Three pushes from -4 copy the method table, the name table and the new table, in
            // that order, as createcstable's arguments.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The new table becomes the name table's metatable; the name table is published as
            // TweenRotation360, and the pop removes the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "TweenRotation360");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
