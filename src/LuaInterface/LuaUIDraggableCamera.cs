/*
 * Binds a UIDraggableCamera instance for Lua: get_/set_ pairs for its fields, plus Press and Drag,
 * which forward straight to the component. Every instance function first resolves slot 1 to a
 * UIDraggableCamera and raises a Lua error with a traceback if that fails. Vector2 values pass
 * through LuaStatic's Vector2 readers and writers, while enums and floats travel as plain Lua
 * numbers. Register must run before SetMtLink, which reads the method table from the global
 * mtUIDraggableCamera, sets mtpMonoBehaviour as its metatable and builds the global
 * UIDraggableCamera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIDraggableCamera: method table mtUIDraggableCamera (accessors get_/set_, methods, get_isnil, unbind) and the global "UIDraggableCamera".
    /// </summary>
    public class LuaUIDraggableCamera
    {
        /// <summary>
        /// Reference to LuaStatic.objs itself, read only by get_isnil.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rootForBounds(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Null and destroyed Transforms both give nil, because UnityEngine.Object overloads
            // ==.
            if (obj.rootForBounds == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.rootForBounds, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_rootForBounds(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A non-Transform value in slot 2 makes the cast throw instead of raising a Lua error.
            obj.rootForBounds = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scale(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // scale is a Vector2, pushed as a single Lua value by LuaStatic.WriteVector2ToLua.
            LuaStatic.WriteVector2ToLua(L, obj.scale);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scale(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The struct read from slot 2 is copied into the field, so later edits to the Lua
            // value need another set_scale call.
            obj.scale = LuaStatic.ReadVector2FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scrollWheelFactor(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The float is widened to a Lua number; a value written through the setter loses
            // precision, so 0.1 reads back as 0.10000000149011612.
            LuaDLL.lua_pushnumber(L, obj.scrollWheelFactor);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scrollWheelFactor(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // An argument that is neither a number nor a numeric string yields 0.
            obj.scrollWheelFactor = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dragEffect(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This dragEffect uses UIDragObject.DragEffect, the same enum the UIDragObject binding
            // uses, and sends it as its integer value.
            LuaDLL.lua_pushinteger(L, (int)obj.dragEffect);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_dragEffect(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // No range check: any integer is cast to the enum unchanged, and a non-number becomes
            // 0.
            obj.dragEffect = (UIDragObject.DragEffect)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_smoothDragStart(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.smoothDragStart);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_smoothDragStart(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies: nil and false clear the flag, and any other value, the
            // number 0 included, sets it.
            obj.smoothDragStart = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_momentumAmount(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.momentumAmount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_momentumAmount(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The value is narrowed from Lua's double to float; a non-numeric argument gives 0.
            obj.momentumAmount = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentMomentum(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Vector2 is passed by value, so the pushed Lua value is a snapshot that does not
            // follow later changes on the component.
            LuaStatic.WriteVector2ToLua(L, obj.currentMomentum);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentMomentum(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Overwrites the stored momentum directly; no clamping or scaling is applied at this
            // layer.
            obj.currentMomentum = LuaStatic.ReadVector2FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Press(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The flag follows Lua truthiness, so a Lua call that passes 0 passes true here; Press
            // returns no values to Lua.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Press(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Drag(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is decoded as a Vector2 and handed to UIDraggableCamera.Drag; nothing is
            // pushed back.
            Vector2 a1 = LuaStatic.ReadVector2FromLua(L, 2);
            obj.Drag(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIDraggableCamera obj = Funcs.GetObj(L, 1) as UIDraggableCamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Each call gets a fresh bookkeeping dictionary and result table; after
            // LuaDump.DumpValue runs at depth 0, the single returned value is whatever is on top.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIDraggableCamera", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The lookup is keyed by the userdata address in slot 1: no entry means true,
            // otherwise the UIDraggableCamera-typed reference is compared to null with that type's
            // ==.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIDraggableCamera)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_rootForBounds); LuaDLL.lua_setfield(L, -2, "get_rootForBounds");
            LuaDLL.lua_pushstdcallcfunction(L, set_rootForBounds); LuaDLL.lua_setfield(L, -2, "set_rootForBounds");
            LuaDLL.lua_pushstdcallcfunction(L, get_scale); LuaDLL.lua_setfield(L, -2, "get_scale");
            LuaDLL.lua_pushstdcallcfunction(L, set_scale); LuaDLL.lua_setfield(L, -2, "set_scale");
            LuaDLL.lua_pushstdcallcfunction(L, get_scrollWheelFactor); LuaDLL.lua_setfield(L, -2, "get_scrollWheelFactor");
            LuaDLL.lua_pushstdcallcfunction(L, set_scrollWheelFactor); LuaDLL.lua_setfield(L, -2, "set_scrollWheelFactor");
            LuaDLL.lua_pushstdcallcfunction(L, get_dragEffect); LuaDLL.lua_setfield(L, -2, "get_dragEffect");
            LuaDLL.lua_pushstdcallcfunction(L, set_dragEffect); LuaDLL.lua_setfield(L, -2, "set_dragEffect");
            LuaDLL.lua_pushstdcallcfunction(L, get_smoothDragStart); LuaDLL.lua_setfield(L, -2, "get_smoothDragStart");
            LuaDLL.lua_pushstdcallcfunction(L, set_smoothDragStart); LuaDLL.lua_setfield(L, -2, "set_smoothDragStart");
            LuaDLL.lua_pushstdcallcfunction(L, get_momentumAmount); LuaDLL.lua_setfield(L, -2, "get_momentumAmount");
            LuaDLL.lua_pushstdcallcfunction(L, set_momentumAmount); LuaDLL.lua_setfield(L, -2, "set_momentumAmount");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentMomentum); LuaDLL.lua_setfield(L, -2, "get_currentMomentum");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentMomentum); LuaDLL.lua_setfield(L, -2, "set_currentMomentum");
            // Press and Drag are stored under their C# names, without a get_/set_ prefix,
            // alongside the accessors.
            LuaDLL.lua_pushstdcallcfunction(L, Press); LuaDLL.lua_setfield(L, -2, "Press");
            LuaDLL.lua_pushstdcallcfunction(L, Drag); LuaDLL.lua_setfield(L, -2, "Drag");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal mtUIDraggableCamera consumes the duplicate; the original becomes the
            // __index of the new table stored as mtpUIDraggableCamera, and then the pop restores
            // the stack.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIDraggableCamera");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIDraggableCamera");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Runs after Register; if mtpMonoBehaviour is nil, setmetatable leaves the method
            // table without a metatable and inherited names resolve to nil.
            LuaDLL.lua_getglobal(L, "mtUIDraggableCamera");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // The table built here carries the name string and the __gc and __towatch handlers,
            // and it is what the global UIDraggableCamera ends up holding.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIDraggableCamera");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Before these pushes the stack is [method table, named table, new table,
            // createcstable]; the first pushvalue(-4) copies the method table, which shifts
            // everything by one, so the second copies the named table and the third the new table;
            // pcall then calls createcstable with those three and keeps no results.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the table given to createcstable and sets it as the named table's metatable;
            // setglobal stores the named table and the last pop drops the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIDraggableCamera");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
