/*
 * Exposes BoxCollider components to Lua through get_/set_ accessors on one method table. Each
 * callback works directly on the Unity object that Funcs.GetObj returns, so setters change the
 * component in place and need no write-back into objs, unlike the Bounds binding. Register builds
 * mtBoxCollider and mtpBoxCollider. SetMtLink, run after every Register call, chains the method
 * table to mtpCollider so inherited members resolve, and creates the global BoxCollider table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for BoxCollider: method table mtBoxCollider (accessors get_/set_, methods, get_isnil, unbind) and the global "BoxCollider".
    /// </summary>
    public class LuaBoxCollider
    {
        /// <summary>
        /// Alias of the shared LuaStatic.objs registry. This class reads it only in get_isnil.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_center(IntPtr L)
        {
            // The as-cast yields null for an argument of another type. Unity's overloaded == also
            // treats a destroyed component as null, so both cases end in the "nullobj call" Lua
            // error.
            BoxCollider obj = Funcs.GetObj(L, 1) as BoxCollider;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.center);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_center(IntPtr L)
        {
            BoxCollider obj = Funcs.GetObj(L, 1) as BoxCollider;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The assignment goes straight to the live collider, since BoxCollider is a reference
            // type and no boxed copy is involved.
            obj.center = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_size(IntPtr L)
        {
            BoxCollider obj = Funcs.GetObj(L, 1) as BoxCollider;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.size);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_size(IntPtr L)
        {
            BoxCollider obj = Funcs.GetObj(L, 1) as BoxCollider;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.size = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_extents(IntPtr L)
        {
            BoxCollider obj = Funcs.GetObj(L, 1) as BoxCollider;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.extents);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_extents(IntPtr L)
        {
            BoxCollider obj = Funcs.GetObj(L, 1) as BoxCollider;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.extents = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        /// <summary>
        /// obj.bounds is a struct copy, boxed and tagged "Bounds". A later change to that Lua value
        /// touches only its registry entry, never the collider, and get_bounds has no set_ partner.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bounds(IntPtr L)
        {
            BoxCollider obj = Funcs.GetObj(L, 1) as BoxCollider;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.bounds, "Bounds");
            return 1;
        }
        /// <summary>
        /// Pushes a fresh table filled by LuaDump.DumpValue under the label "BoxCollider", with a
        /// new dumped dictionary on each call.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            BoxCollider obj = Funcs.GetObj(L, 1) as BoxCollider;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "BoxCollider", 0, dumped);
            return 1;
        }
        /// <summary>
        /// An entry found under the userdata address is cast to BoxCollider and tested with Unity's
        /// ==, so a destroyed collider reports true. A missing entry also reports true.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (BoxCollider)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Same stack layout as the other bindings: the method table is filled at index -1,
        /// duplicated into mtBoxCollider, and wrapped by an mtpBoxCollider table whose __index is
        /// the method table. The final pop leaves the stack balanced.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_center); LuaDLL.lua_setfield(L, -2, "get_center");
            LuaDLL.lua_pushstdcallcfunction(L, set_center); LuaDLL.lua_setfield(L, -2, "set_center");
            LuaDLL.lua_pushstdcallcfunction(L, get_size); LuaDLL.lua_setfield(L, -2, "get_size");
            LuaDLL.lua_pushstdcallcfunction(L, set_size); LuaDLL.lua_setfield(L, -2, "set_size");
            LuaDLL.lua_pushstdcallcfunction(L, get_extents); LuaDLL.lua_setfield(L, -2, "get_extents");
            LuaDLL.lua_pushstdcallcfunction(L, set_extents); LuaDLL.lua_setfield(L, -2, "set_extents");
            LuaDLL.lua_pushstdcallcfunction(L, get_bounds); LuaDLL.lua_setfield(L, -2, "get_bounds");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtBoxCollider");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpBoxCollider");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Reads mtpCollider, so the Collider binding's Register must already have run. The
        /// createcstable call and the class-table setup follow the same stack order as in the
        /// Bounds binding.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtBoxCollider");
            LuaDLL.lua_getglobal(L, "mtpCollider");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "BoxCollider");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "BoxCollider");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
