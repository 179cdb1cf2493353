/*
 * Exposes the fields of an ECReturnComponent to Lua. Each callback takes the bound object as
 * argument 1 and, for setters, the new value as argument 2, and returns the number of values it
 * pushed. Register collects all callbacks into one method table, published as mtECReturnComponent,
 * plus a proxy mtpECReturnComponent whose __index is that table. SetMtLink must run after Register
 * and after mtpMonoBehaviour is registered, because it chains the method table to that proxy and
 * builds the global ECReturnComponent table carrying name, __gc and __towatch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for ECReturnComponent: method table mtECReturnComponent (accessors get_/set_, methods, get_isnil, unbind) and the global "ECReturnComponent".
    /// </summary>
    public class LuaECReturnComponent
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, keyed by userdata address as a 64-bit
        /// integer; get_isnil reads it directly instead of going through Funcs.GetObj.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_nType(IntPtr L)
        {
            // `as` yields null both when argument 1 resolves to nothing and when it resolves to
            // another type, so the check below raises a Lua error with a nullobj call traceback in
            // either case.
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.nType);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_nType(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger gives 0 for a value that is neither a number nor a numeric string, so
            // a bad argument stores 0 rather than failing.
            obj.nType = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_TargetObj(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null target is pushed as nil; otherwise it is wrapped under the type name
            // GameObject, the same kind of handle set_TargetObj reads back.
            if (obj.TargetObj == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.TargetObj, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_TargetObj(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Argument 2 must resolve to a GameObject or to nothing: a null result casts to null
            // and clears the target, while an object of another type makes the cast throw.
            obj.TargetObj = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_TargetPanelName(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.TargetPanelName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_TargetPanelName(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.TargetPanelName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_TargetObjName(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.TargetObjName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_TargetObjName(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.TargetObjName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_nPriority(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.nPriority);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_nPriority(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.nPriority = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ECReturnComponent obj = Funcs.GetObj(L, 1) as ECReturnComponent;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Fresh on each call, so nothing recorded while dumping one watch request carries into
            // the next; the empty table pushed below is the callback's single return value.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "ECReturnComponent", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Reads the raw userdata address instead of calling Funcs.GetObj, so a stale handle
            // raises no error: an address missing from objs reports true, and a present one
            // reports whether the stored reference compares equal to null after the cast.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (ECReturnComponent)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The method table stays at -1 while each lua_setfield(L, -2, key) pops the function
            // just pushed and stores it under that key.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_nType); LuaDLL.lua_setfield(L, -2, "get_nType");
            LuaDLL.lua_pushstdcallcfunction(L, set_nType); LuaDLL.lua_setfield(L, -2, "set_nType");
            LuaDLL.lua_pushstdcallcfunction(L, get_TargetObj); LuaDLL.lua_setfield(L, -2, "get_TargetObj");
            LuaDLL.lua_pushstdcallcfunction(L, set_TargetObj); LuaDLL.lua_setfield(L, -2, "set_TargetObj");
            LuaDLL.lua_pushstdcallcfunction(L, get_TargetPanelName); LuaDLL.lua_setfield(L, -2, "get_TargetPanelName");
            LuaDLL.lua_pushstdcallcfunction(L, set_TargetPanelName); LuaDLL.lua_setfield(L, -2, "set_TargetPanelName");
            LuaDLL.lua_pushstdcallcfunction(L, get_TargetObjName); LuaDLL.lua_setfield(L, -2, "get_TargetObjName");
            LuaDLL.lua_pushstdcallcfunction(L, set_TargetObjName); LuaDLL.lua_setfield(L, -2, "set_TargetObjName");
            LuaDLL.lua_pushstdcallcfunction(L, get_nPriority); LuaDLL.lua_setfield(L, -2, "get_nPriority");
            LuaDLL.lua_pushstdcallcfunction(L, set_nPriority); LuaDLL.lua_setfield(L, -2, "set_nPriority");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicate the method table so lua_setglobal consumes one copy while the other stays
            // on the stack for building the proxy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECReturnComponent");
            // The proxy's __index is the method table; the final pop removes the leftover method
            // table, leaving the stack as it was on entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECReturnComponent");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtECReturnComponent");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Chains the method table to mtpMonoBehaviour, so a key missing from
            // mtECReturnComponent is looked up through that proxy's __index.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECReturnComponent");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // The stack is [methods, new global table, empty table, createcstable]; each
            // pushvalue(-4) copies the next of the first three, so createcstable receives them in
            // that order and returns nothing.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the table createcstable filled and makes it the metatable of the table beneath
            // it, which lua_setglobal then publishes as ECReturnComponent; the last pop removes
            // the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ECReturnComponent");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
