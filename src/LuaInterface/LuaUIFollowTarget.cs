/*
 * Exposes a UIFollowTarget component to Lua: each static callback takes the component from stack
 * slot 1, reads or writes one of target, gameCamera, uiCamera and disableIfInvisible, and returns
 * the number of values it pushed. Register gathers the callbacks into the global method table
 * mtUIFollowTarget and a wrapper, mtpUIFollowTarget, whose __index points at that table. SetMtLink
 * must run after Register and after mtpMonoBehaviour exists, because it chains lookups into that
 * table and builds the global UIFollowTarget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIFollowTarget: method table mtUIFollowTarget (accessors get_/set_, methods, get_isnil, unbind) and the global "UIFollowTarget".
    /// </summary>
    public class LuaUIFollowTarget
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, keyed by userdata address; get_isnil uses it
        /// to map a Lua handle back to its object.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// The attribute lets a static method serve as a native Lua callback on ahead-of-time
        /// platforms such as IL2CPP; the returned int is the count of results pushed.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            UIFollowTarget obj = Funcs.GetObj(L, 1) as UIFollowTarget;
            // Anything but a UIFollowTarget in slot 1 raises a Lua error labelled nullobj call;
            // lua_error does not return normally, so the return is only there because C# requires
            // one.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.target == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.target, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            UIFollowTarget obj = Funcs.GetObj(L, 1) as UIFollowTarget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The direct cast throws InvalidCastException unless slot 2 resolves to a Transform or
            // to null.
            obj.target = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_gameCamera(IntPtr L)
        {
            UIFollowTarget obj = Funcs.GetObj(L, 1) as UIFollowTarget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.gameCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.gameCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_gameCamera(IntPtr L)
        {
            UIFollowTarget obj = Funcs.GetObj(L, 1) as UIFollowTarget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.gameCamera = (Camera)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_uiCamera(IntPtr L)
        {
            UIFollowTarget obj = Funcs.GetObj(L, 1) as UIFollowTarget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.uiCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.uiCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_uiCamera(IntPtr L)
        {
            UIFollowTarget obj = Funcs.GetObj(L, 1) as UIFollowTarget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.uiCamera = (Camera)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disableIfInvisible(IntPtr L)
        {
            UIFollowTarget obj = Funcs.GetObj(L, 1) as UIFollowTarget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.disableIfInvisible);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disableIfInvisible(IntPtr L)
        {
            UIFollowTarget obj = Funcs.GetObj(L, 1) as UIFollowTarget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies: only nil and false clear the flag, so 0 or an empty string
            // sets it.
            obj.disableIfInvisible = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIFollowTarget obj = Funcs.GetObj(L, 1) as UIFollowTarget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            // The visited dictionary is new on each call, and the one value returned is whatever
            // sits on top of the stack after DumpValue.
            LuaDump.DumpValue(L, obj, "UIFollowTarget", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An address missing from objs reads as nil; a found entry is tested with == null
            // through the UIFollowTarget type, so if that type inherits Unity's Object equality, a
            // destroyed component also reads as nil.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIFollowTarget)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_target); LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target); LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_gameCamera); LuaDLL.lua_setfield(L, -2, "get_gameCamera");
            LuaDLL.lua_pushstdcallcfunction(L, set_gameCamera); LuaDLL.lua_setfield(L, -2, "set_gameCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_uiCamera); LuaDLL.lua_setfield(L, -2, "get_uiCamera");
            LuaDLL.lua_pushstdcallcfunction(L, set_uiCamera); LuaDLL.lua_setfield(L, -2, "set_uiCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_disableIfInvisible); LuaDLL.lua_setfield(L, -2, "get_disableIfInvisible");
            LuaDLL.lua_pushstdcallcfunction(L, set_disableIfInvisible); LuaDLL.lua_setfield(L, -2, "set_disableIfInvisible");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal consumes the copy, so the original stays on the stack to become the
            // __index of mtpUIFollowTarget; the final pop leaves the stack as it was on entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIFollowTarget");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIFollowTarget");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIFollowTarget");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Names missing from mtUIFollowTarget are then looked up through mtpMonoBehaviour.
            LuaDLL.lua_setmetatable(L, -2);
            // This table carries name, __gc and __towatch, and it becomes the global
            // UIFollowTarget.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIFollowTarget");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // Stack here: method table, name table, empty table, createcstable; each pushvalue at
            // -4 reaches three below the top, so createcstable gets those three tables in that
            // order, and its results are discarded.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the third table and sets it as the name table's metatable, publishes the name
            // table as the global UIFollowTarget, then pops the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIFollowTarget");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
