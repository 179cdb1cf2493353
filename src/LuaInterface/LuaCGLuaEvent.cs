/*
 * Binds CGLuaEvent to Lua with only an isnil probe, an unbind entry and a __towatch dump. Register
 * publishes the member table as mtCGLuaEvent and a proxy as mtpCGLuaEvent. SetMtLink then links
 * the member table to mtpWEvent and publishes the CGLuaEvent global. mtpCGLuaEvent is the parent
 * that the PlayAni, PlayOther and PopText bindings attach to, so this Register must run before
 * their SetMtLink calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#pragma warning disable 414
namespace LuaInterface
{
    public class LuaCGLuaEvent
    {

        /// <summary>
        /// Shares the LuaStatic.objs instance, so lookups see every object registered there.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Builds a fresh table and passes it to LuaDump.DumpValue together with the object and the
        /// name "CGLuaEvent"; one value is returned to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaEvent v1 = Funcs.GetObj(L, 1) as CGLuaEvent; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            Dictionary<object, bool> dicTable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, v1, "CGLuaEvent", 0, dicTable); // tb  
            return 1;
        }
        #region member operations




        /// <summary>
        /// A missing address gives true, and a found entry gives whether it compares equal to null.
        /// A stored object of another type would make the cast throw.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr parameter = LuaDLL.lua_touserdata(L, 1);
            CGLuaEvent o = null;
            object obj = null;
            if (objs.TryGetValue(parameter.ToInt64(), out obj))
            {
                o = (CGLuaEvent)obj;
                LuaDLL.lua_pushboolean(L, o == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        #endregion
        #region Register

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // Keeps the member table on the stack after lua_setglobal pops the copy, so the proxy
            // below can point __index at it.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGLuaEvent");

            LuaDLL.lua_newtable(L);

            // get table
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");

            LuaDLL.lua_setglobal(L, "mtpCGLuaEvent");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Reads mtCGLuaEvent and mtpWEvent, so both Register calls must already have run. Lookups
        /// that miss in the member table fall through to mtpWEvent's __index.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaEvent");
            LuaDLL.lua_getglobal(L, "mtpWEvent");
            LuaDLL.lua_setmetatable(L, -2);

            // create meta table
            LuaDLL.lua_newtable(L);

            // meta fields
            LuaDLL.lua_pushstring(L, "CGLuaEvent");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L,__towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // metatable link to member
            LuaDLL.lua_newtable(L); // create members
            LuaDLL.lua_getglobal(L, "createcstable"); // get createcstable function
            // Each -4 hits a new slot as the stack grows: first the member table, then the meta
            // table, then the new members table.
            LuaDLL.lua_pushvalue(L, -4); // push member
            LuaDLL.lua_pushvalue(L, -4); // push get
            LuaDLL.lua_pushvalue(L, -4); // push set
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);

            // lua_setmetatable has already popped the members table, so the meta table is on top
            // and becomes the global; the later pop drops the member table.
            LuaDLL.lua_setglobal(L, "CGLuaEvent");

            // pop tb
            LuaDLL.lua_pop(L, 1);
        }
        #endregion
    } // class
} // namespace
