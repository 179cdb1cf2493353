/*
 * Exposes a PropertyBinding component to Lua through static callbacks. Each callback takes the
 * object from Lua stack slot 1 with Funcs.GetObj and raises a Lua error with a traceback when that
 * slot holds no PropertyBinding; otherwise it reads or writes one member. Register builds the
 * method table and publishes it as the global mtPropertyBinding, along with a proxy table
 * mtpPropertyBinding whose __index points at it. SetMtLink must run after Register and after
 * mtpMonoBehaviour exists. It makes mtpMonoBehaviour the metatable of mtPropertyBinding and
 * creates the global PropertyBinding table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for PropertyBinding: method table mtPropertyBinding (accessors get_/set_, methods, get_isnil, unbind) and the global "PropertyBinding".
    /// </summary>
    public class LuaPropertyBinding
    {
        /// <summary>
        /// This is the same dictionary instance as LuaStatic.objs, not a copy. Keys are a Lua
        /// userdata's address converted to Int64, and values are the C# objects those userdata
        /// stand for.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Wraps the source under the fixed type name "PropertyReference", or pushes nil when no
        /// source is set. The return value 1 is the number of results handed back to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_source(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            // A self that is missing or of the wrong type, such as a plain table or a number,
            // fails the 'as' cast and yields null. That turns into a Lua error carrying a
            // traceback, so no member is touched.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.source == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.source, "PropertyReference");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_source(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is cast directly rather than with 'as'. A value GetObj returns as null is
            // stored as null, and any object that is not a PropertyReference makes the cast throw.
            obj.source = (PropertyReference)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.target == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.target, "PropertyReference");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.target = (PropertyReference)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_direction(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.direction);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_direction(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Casting an integer to an enum does not validate it, so a number outside Direction's
            // members is stored as is. A non-number in slot 2 reads as 0 under lua_tointeger.
            obj.direction = (PropertyBinding.Direction)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_update(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.update);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_update(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.update = (PropertyBinding.UpdateCondition)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_editMode(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.editMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_editMode(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies: only nil, false or an absent argument give false. So 0 or an
            // empty string sets editMode to true.
            obj.editMode = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateTarget(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.UpdateTarget();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            PropertyBinding obj = Funcs.GetObj(L, 1) as PropertyBinding;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "PropertyBinding", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Looks up the userdata by address in the shared map; an address with no entry reads
            // as nil. A found entry goes through PropertyBinding's == operator, which for a
            // UnityEngine.Object subtype also reports a destroyed object as null. Unlike the other
            // callbacks, this one never raises an error.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (PropertyBinding)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_source); LuaDLL.lua_setfield(L, -2, "get_source");
            LuaDLL.lua_pushstdcallcfunction(L, set_source); LuaDLL.lua_setfield(L, -2, "set_source");
            LuaDLL.lua_pushstdcallcfunction(L, get_target); LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target); LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_direction); LuaDLL.lua_setfield(L, -2, "get_direction");
            LuaDLL.lua_pushstdcallcfunction(L, set_direction); LuaDLL.lua_setfield(L, -2, "set_direction");
            LuaDLL.lua_pushstdcallcfunction(L, get_update); LuaDLL.lua_setfield(L, -2, "get_update");
            LuaDLL.lua_pushstdcallcfunction(L, set_update); LuaDLL.lua_setfield(L, -2, "set_update");
            LuaDLL.lua_pushstdcallcfunction(L, get_editMode); LuaDLL.lua_setfield(L, -2, "get_editMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_editMode); LuaDLL.lua_setfield(L, -2, "set_editMode");
            LuaDLL.lua_pushstdcallcfunction(L, UpdateTarget); LuaDLL.lua_setfield(L, -2, "UpdateTarget");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // lua_setglobal consumes this duplicate, so the original method table stays on the
            // stack for the proxy step below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtPropertyBinding");
            // mtpPropertyBinding is a separate table whose __index is the method table. Another
            // table can therefore use it as a metatable to fall back to these methods, the way
            // SetMtLink uses mtpMonoBehaviour.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpPropertyBinding");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtPropertyBinding");
            // If mtpMonoBehaviour is not defined yet, nil is pushed here and lua_setmetatable
            // removes mtPropertyBinding's metatable instead of linking it. MonoBehaviour must
            // therefore be registered first.
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "PropertyBinding");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Every push shifts the earlier values one slot deeper, so each pushvalue at -4 copies
            // the next of: mtPropertyBinding, the named table, and the empty table. createcstable
            // receives those three and returns no results.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the empty table that was handed to createcstable and sets it as the metatable
            // of the named table. The named table then becomes the global PropertyBinding.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "PropertyBinding");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
