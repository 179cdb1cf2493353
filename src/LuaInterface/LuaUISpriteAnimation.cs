/*
 * Exposes a UISpriteAnimation component to Lua through static callbacks, each of which reads its
 * target from stack slot 1 and then pushes or assigns one property. Register builds the method
 * table, publishes it as mtUISpriteAnimation and wraps it as the __index of mtpUISpriteAnimation.
 * SetMtLink must run afterwards, because it reads mtUISpriteAnimation back, parents it to
 * mtpMonoBehaviour and creates the global UISpriteAnimation table. Live objects are shared with
 * other bindings through the LuaStatic.objs dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UISpriteAnimation: method table mtUISpriteAnimation (accessors get_/set_, methods, get_isnil, unbind) and the global "UISpriteAnimation".
    /// </summary>
    public class LuaUISpriteAnimation
    {
        /// <summary>
        /// This is the same dictionary instance as LuaStatic.objs, keyed by the userdata address as
        /// a long; get_isnil is its only reader here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_frames(IntPtr L)
        {
            // The as-cast yields null both when no object comes back and when the object is of
            // another type, so both cases take the error path below.
            UISpriteAnimation obj = Funcs.GetObj(L, 1) as UISpriteAnimation;
            // The 'nullobj call' message goes to LuaStatic.traceback before lua_error raises the
            // Lua error; every callback in this class guards the same way.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.frames);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_framesPerSecond(IntPtr L)
        {
            UISpriteAnimation obj = Funcs.GetObj(L, 1) as UISpriteAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.framesPerSecond);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_framesPerSecond(IntPtr L)
        {
            UISpriteAnimation obj = Funcs.GetObj(L, 1) as UISpriteAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Setters read the new value from slot 2, after the object in slot 1, and return 0
            // because they push nothing.
            obj.framesPerSecond = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_namePrefix(IntPtr L)
        {
            UISpriteAnimation obj = Funcs.GetObj(L, 1) as UISpriteAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.namePrefix);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_namePrefix(IntPtr L)
        {
            UISpriteAnimation obj = Funcs.GetObj(L, 1) as UISpriteAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.namePrefix = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_loop(IntPtr L)
        {
            UISpriteAnimation obj = Funcs.GetObj(L, 1) as UISpriteAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.loop);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_loop(IntPtr L)
        {
            UISpriteAnimation obj = Funcs.GetObj(L, 1) as UISpriteAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean follows Lua truthiness: only nil and false give false, so passing 0
            // turns looping on.
            obj.loop = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isPlaying(IntPtr L)
        {
            UISpriteAnimation obj = Funcs.GetObj(L, 1) as UISpriteAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isPlaying);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UISpriteAnimation obj = Funcs.GetObj(L, 1) as UISpriteAnimation;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dictionary is made on every call, so no record of dumped objects carries over
            // between watch requests.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            // DumpValue starts at depth 0 under the label 'UISpriteAnimation'; the one result Lua
            // receives is whatever is on top of the stack after it runs.
            LuaDump.DumpValue(L, obj, "UISpriteAnimation", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Looks up the userdata's address in the shared map. A found entry is compared with ==
            // on the UISpriteAnimation type, so if that type overloads equality, as
            // UnityEngine.Object does for destroyed objects, a destroyed component also reports
            // nil; an address with no entry reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UISpriteAnimation)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Each push and setfield pair pops its function again, so the new table stays at -1
            // throughout and ends up holding nine callbacks plus unbind.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_frames); LuaDLL.lua_setfield(L, -2, "get_frames");
            LuaDLL.lua_pushstdcallcfunction(L, get_framesPerSecond); LuaDLL.lua_setfield(L, -2, "get_framesPerSecond");
            LuaDLL.lua_pushstdcallcfunction(L, set_framesPerSecond); LuaDLL.lua_setfield(L, -2, "set_framesPerSecond");
            LuaDLL.lua_pushstdcallcfunction(L, get_namePrefix); LuaDLL.lua_setfield(L, -2, "get_namePrefix");
            LuaDLL.lua_pushstdcallcfunction(L, set_namePrefix); LuaDLL.lua_setfield(L, -2, "set_namePrefix");
            LuaDLL.lua_pushstdcallcfunction(L, get_loop); LuaDLL.lua_setfield(L, -2, "get_loop");
            LuaDLL.lua_pushstdcallcfunction(L, set_loop); LuaDLL.lua_setfield(L, -2, "set_loop");
            LuaDLL.lua_pushstdcallcfunction(L, get_isPlaying); LuaDLL.lua_setfield(L, -2, "get_isPlaying");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The table is duplicated so that it survives setglobal's pop and can still serve as
            // the __index target below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUISpriteAnimation");
            // mtpUISpriteAnimation gets the method table as its __index, so any value using it as
            // a metatable resolves unknown keys to these callbacks; the final pop leaves the stack
            // as Register found it.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUISpriteAnimation");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Needs Register to have run and mtpMonoBehaviour to exist. Once mtpMonoBehaviour is
            // the method table's metatable, keys not defined here are looked up through its
            // __index.
            LuaDLL.lua_getglobal(L, "mtUISpriteAnimation");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UISpriteAnimation");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // The stack is now [method table, meta table, new table]. Every push shifts the
            // indices by one, so the three pushvalue(-4) calls copy those three in order and
            // createcstable receives them as its arguments, with no results kept.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the new table and makes it the metatable of the name/__gc/__towatch table,
            // which setglobal then publishes as UISpriteAnimation; the last pop removes the method
            // table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UISpriteAnimation");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
