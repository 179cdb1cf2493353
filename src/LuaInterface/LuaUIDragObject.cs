/*
 * Lets Lua read and write the fields of a UIDragObject instance, each through a get_/set_ pair
 * that takes the instance in stack slot 1 and, for setters, the new value in slot 2. Object
 * references go to Lua through LuaStatic.addGameObject2Lua and vectors through LuaStatic's Vector3
 * helpers, while enums and numbers travel as plain Lua values. Register must run before SetMtLink,
 * which reads the method table back from the global mtUIDragObject and links it under
 * mtpMonoBehaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIDragObject: method table mtUIDragObject (accessors get_/set_, methods, get_isnil, unbind) and the global "UIDragObject".
    /// </summary>
    public class LuaUIDragObject
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs; get_isnil looks userdata addresses up in it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            // The as-cast yields null both for a null result from Funcs.GetObj and for an object
            // of another type, so either case ends in lua_error with a "nullobj call" traceback;
            // every accessor below repeats this guard.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // UnityEngine.Object's == treats a destroyed Transform as null, so a destroyed target
            // also reaches Lua as nil rather than as a dead object.
            if (obj.target == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.target, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Direct cast: a non-Transform value in slot 2 throws InvalidCastException instead of
            // raising a Lua error.
            obj.target = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_contentRect(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.contentRect == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.contentRect, "UIRect");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_contentRect(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.contentRect = (UIRect)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dragMovement(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.dragMovement);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_dragMovement(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Vector3 is a struct, so the field receives a copy; later changes to the Lua-side
            // vector do not reach dragMovement without another set call.
            obj.dragMovement = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scrollMomentum(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.scrollMomentum);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scrollMomentum(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.scrollMomentum = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_restrictWithinPanel(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.restrictWithinPanel);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_restrictWithinPanel(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies: only nil and false give false, so passing the number 0 sets
            // restrictWithinPanel to true.
            obj.restrictWithinPanel = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dragEffect(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.dragEffect);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_dragEffect(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast to DragEffect without a range check, so a value with no named
            // member is stored as is; a non-numeric argument reads as 0.
            obj.dragEffect = (UIDragObject.DragEffect)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_momentumAmount(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The float is widened to a Lua number and the setter narrows it back, so writing 0.1
            // and reading it again gives 0.10000000149011612.
            LuaDLL.lua_pushnumber(L, obj.momentumAmount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_momentumAmount(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A value that is neither a number nor a numeric string reads as 0.
            obj.momentumAmount = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIDragObject obj = Funcs.GetObj(L, 1) as UIDragObject;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary per call keeps dump bookkeeping from carrying between calls; the
            // function returns 1, so Lua gets whatever sits on top after LuaDump.DumpValue runs at
            // depth 0 on the table pushed just before.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIDragObject", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Looks up the userdata address from slot 1; an unknown address reports true, and a
            // known one is compared to null through a UIDragObject-typed reference, so that type's
            // == decides.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIDragObject)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Builds the method table on the stack; each push/setfield pair stores one C function
            // under its Lua name and pops it, keeping the table at -1.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_target); LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target); LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_contentRect); LuaDLL.lua_setfield(L, -2, "get_contentRect");
            LuaDLL.lua_pushstdcallcfunction(L, set_contentRect); LuaDLL.lua_setfield(L, -2, "set_contentRect");
            LuaDLL.lua_pushstdcallcfunction(L, get_dragMovement); LuaDLL.lua_setfield(L, -2, "get_dragMovement");
            LuaDLL.lua_pushstdcallcfunction(L, set_dragMovement); LuaDLL.lua_setfield(L, -2, "set_dragMovement");
            LuaDLL.lua_pushstdcallcfunction(L, get_scrollMomentum); LuaDLL.lua_setfield(L, -2, "get_scrollMomentum");
            LuaDLL.lua_pushstdcallcfunction(L, set_scrollMomentum); LuaDLL.lua_setfield(L, -2, "set_scrollMomentum");
            LuaDLL.lua_pushstdcallcfunction(L, get_restrictWithinPanel); LuaDLL.lua_setfield(L, -2, "get_restrictWithinPanel");
            LuaDLL.lua_pushstdcallcfunction(L, set_restrictWithinPanel); LuaDLL.lua_setfield(L, -2, "set_restrictWithinPanel");
            LuaDLL.lua_pushstdcallcfunction(L, get_dragEffect); LuaDLL.lua_setfield(L, -2, "get_dragEffect");
            LuaDLL.lua_pushstdcallcfunction(L, set_dragEffect); LuaDLL.lua_setfield(L, -2, "set_dragEffect");
            LuaDLL.lua_pushstdcallcfunction(L, get_momentumAmount); LuaDLL.lua_setfield(L, -2, "get_momentumAmount");
            LuaDLL.lua_pushstdcallcfunction(L, set_momentumAmount); LuaDLL.lua_setfield(L, -2, "set_momentumAmount");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Copy the table so setglobal consumes the copy and the original stays available for
            // the __index link.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIDragObject");
            // mtpUIDragObject is a table whose __index is the method table, so any table using it
            // as a metatable finds the get_/set_ functions by name.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIDragObject");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Needs Register to have run; mtpMonoBehaviour becomes the method table's metatable,
            // so lookups of names absent here go through mtpMonoBehaviour's __index.
            LuaDLL.lua_getglobal(L, "mtUIDragObject");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // This new table becomes the global UIDragObject; it carries the type name and the
            // __gc and __towatch handlers.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIDragObject");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // Calls createcstable(methodTable, namedTable, newTable): each pushvalue(-4) reaches
            // three slots below the top, and because every push shifts the stack, the three calls
            // copy the method table, the named table and the new table in turn.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the table passed to createcstable and makes it the metatable of the named
            // table, which setglobal then stores as UIDragObject; the final pop removes the method
            // table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIDragObject");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
