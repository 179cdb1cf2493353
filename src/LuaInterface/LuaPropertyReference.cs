/*
 * Exposes a PropertyReference to Lua with the same pattern of checking slot 1, then reading or
 * writing one member, raising a Lua error when the object is missing. Values going to Lua are
 * wrapped by LuaStatic.addGameObject2Lua under a type name. For a target or a Get result that name
 * comes from the runtime type or a caller-given string, so Lua sees the concrete type. isValid and
 * isEnabled get only getters. Register must run before SetMtLink, which publishes the global
 * PropertyReference table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for PropertyReference: method table mtPropertyReference (accessors get_/set_, methods, get_isnil, unbind) and the global "PropertyReference".
    /// </summary>
    public class LuaPropertyReference
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            PropertyReference obj = Funcs.GetObj(L, 1) as PropertyReference;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Uses the runtime type name of the component, so a target that is, say, a Transform
            // is wrapped under "Transform" rather than "Component".
            if (obj.target == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.target, obj.target.GetType().Name);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            PropertyReference obj = Funcs.GetObj(L, 1) as PropertyReference;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The direct cast requires slot 2 to hold a Component; any other object throws.
            obj.target = (Component)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_name(IntPtr L)
        {
            PropertyReference obj = Funcs.GetObj(L, 1) as PropertyReference;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.name);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_name(IntPtr L)
        {
            PropertyReference obj = Funcs.GetObj(L, 1) as PropertyReference;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.name = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isValid(IntPtr L)
        {
            PropertyReference obj = Funcs.GetObj(L, 1) as PropertyReference;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // isValid and isEnabled are read-only from Lua: Register installs no set_ functions
            // for them.
            LuaDLL.lua_pushboolean(L, obj.isValid);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isEnabled(IntPtr L)
        {
            PropertyReference obj = Funcs.GetObj(L, 1) as PropertyReference;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isEnabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Get(IntPtr L)
        {
            PropertyReference obj = Funcs.GetObj(L, 1) as PropertyReference;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            object r = obj.Get();
            // An optional string in slot 2 overrides the wrapper type name; otherwise the runtime
            // type name is used. lua_isstring is also true for numbers, so a number in slot 2
            // becomes the name too.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : r.GetType().Name);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Set(IntPtr L)
        {
            PropertyReference obj = Funcs.GetObj(L, 1) as PropertyReference;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            object a1 = Funcs.GetObj(L, 2);
            // Whatever GetObj returns for slot 2 is passed through, and Lua receives the boolean
            // result of PropertyReference.Set.
            bool r = obj.Set(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New(IntPtr L)
        {
            PropertyReference r = new PropertyReference();
            // Takes the wrapper name from slot 1 when it is a string or number, otherwise
            // "PropertyReference". Because slot 1 is the only optional argument, a plain call with
            // no arguments produces a default-named object.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 1) ? LuaDLL.lua_tostring(L, 1) : "PropertyReference");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            PropertyReference obj = Funcs.GetObj(L, 1) as PropertyReference;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "PropertyReference", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Reads as nil when the userdata's address has no entry in the shared map, or when
            // PropertyReference's == operator finds the stored value null.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (PropertyReference)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_target); LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target); LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_name); LuaDLL.lua_setfield(L, -2, "get_name");
            LuaDLL.lua_pushstdcallcfunction(L, set_name); LuaDLL.lua_setfield(L, -2, "set_name");
            LuaDLL.lua_pushstdcallcfunction(L, get_isValid); LuaDLL.lua_setfield(L, -2, "get_isValid");
            LuaDLL.lua_pushstdcallcfunction(L, get_isEnabled); LuaDLL.lua_setfield(L, -2, "get_isEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, Get); LuaDLL.lua_setfield(L, -2, "Get");
            LuaDLL.lua_pushstdcallcfunction(L, Set); LuaDLL.lua_setfield(L, -2, "Set");
            // The constructor is stored under the key "PropertyReference", so it is reached by the
            // type's own name.
            LuaDLL.lua_pushstdcallcfunction(L, _New); LuaDLL.lua_setfield(L, -2, "PropertyReference");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtPropertyReference");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpPropertyReference");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtPropertyReference");
            // Unlike the other two bindings, mtPropertyReference gets no parent metatable here.
            // The setup goes straight to building the named table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "PropertyReference");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Same stack walk as the other bindings: the three pushvalue -4 calls copy the method
            // table, the named table and the empty table as createcstable's arguments.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            // Stores the named table, now carrying the empty table as its metatable, as the global
            // PropertyReference. The pop that follows removes mtPropertyReference and restores the
            // stack.
            LuaDLL.lua_setglobal(L, "PropertyReference");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
