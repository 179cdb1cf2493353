/*
 * Binds CGLuaEventPlayAni to Lua, adding SetEndTime to the isnil, unbind and __towatch entries.
 * Register builds mtCGLuaEventPlayAni and its proxy. SetMtLink then sets mtpCGLuaEvent as the
 * member table's metatable, so a lookup that misses here continues into the CGLuaEvent members,
 * and publishes the CGLuaEventPlayAni global. That chain only works once both this Register and
 * the CGLuaEvent Register have run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#pragma warning disable 414
namespace LuaInterface
{
    public class LuaCGLuaEventPlayAni
    {

        /// <summary>
        /// Shares the LuaStatic.objs instance; lookups see every object registered there.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Reads argument 2 as a Lua number, which is a double, and narrows it to float. A
        /// non-number reads as 0, so SetEndTime(0) is called. For example, 1.25 passes through
        /// exactly, while 0.1 becomes the nearest float value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SetEndTime(IntPtr L)   // 1 of 1
        {
            CGLuaEventPlayAni v1 = Funcs.GetObj(L, 1) as CGLuaEventPlayAni; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            float v2; // arg
            v2 = (float)LuaDLL.lua_tonumber(L, 2);
            v1.SetEndTime(v2); // call
            return 0;
        }
        /// <summary>
        /// Dumps the object into a new table under the name "CGLuaEventPlayAni", using a dictionary
        /// created fresh for this call.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaEventPlayAni v1 = Funcs.GetObj(L, 1) as CGLuaEventPlayAni; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            Dictionary<object, bool> dicTable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, v1, "CGLuaEventPlayAni", 0, dicTable); // tb  
            return 1;
        }
        #region member operations




        /// <summary>
        /// Returns true for an address absent from objs; otherwise it returns whether the stored
        /// reference compares equal to null. A stored object of another type would make the cast
        /// throw.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr parameter = LuaDLL.lua_touserdata(L, 1);
            CGLuaEventPlayAni o = null;
            object obj = null;
            if (objs.TryGetValue(parameter.ToInt64(), out obj))
            {
                o = (CGLuaEventPlayAni)obj;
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

        /// <summary>
        /// Fills a new member table with SetEndTime, get_isnil and unbind, then stores it together
        /// with a proxy whose __index is the member table. The net stack change is zero.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, SetEndTime);
            LuaDLL.lua_setfield(L, -2, "SetEndTime");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The duplicate keeps the member table on the stack after lua_setglobal pops the copy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGLuaEventPlayAni");

            LuaDLL.lua_newtable(L);

            // get table
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");

            LuaDLL.lua_setglobal(L, "mtpCGLuaEventPlayAni");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// The parent here is mtpCGLuaEvent, so LuaCGLuaEvent.Register must already have run, or
        /// the member table gets no parent.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaEventPlayAni");
            LuaDLL.lua_getglobal(L, "mtpCGLuaEvent");
            LuaDLL.lua_setmetatable(L, -2);

            // create meta table
            LuaDLL.lua_newtable(L);

            // meta fields
            LuaDLL.lua_pushstring(L, "CGLuaEventPlayAni");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L,__towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // metatable link to member
            LuaDLL.lua_newtable(L); // create members
            LuaDLL.lua_getglobal(L, "createcstable"); // get createcstable function
            // Because each push shifts the stack, the three -4 reads pick the member table, the
            // meta table and the members table in turn.
            LuaDLL.lua_pushvalue(L, -4); // push member
            LuaDLL.lua_pushvalue(L, -4); // push get
            LuaDLL.lua_pushvalue(L, -4); // push set
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the members table and makes it the metatable of the meta table, which then
            // becomes the CGLuaEventPlayAni global.
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_setglobal(L, "CGLuaEventPlayAni");

            // pop tb
            LuaDLL.lua_pop(L, 1);
        }
        #endregion
    } // class
} // namespace
