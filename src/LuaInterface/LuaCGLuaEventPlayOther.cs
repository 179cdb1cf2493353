/*
 * Binds CGLuaEventPlayOther to Lua: SetEvent hands a GameObject or null to the wrapped object,
 * alongside the isnil, unbind and __towatch entries. Register publishes the member table as
 * mtCGLuaEventPlayOther and a proxy whose __index is that table. SetMtLink makes mtpCGLuaEvent the
 * member table's parent, so CGLuaEvent members are reachable here, and publishes the
 * CGLuaEventPlayOther global. Both this Register and the CGLuaEvent Register must run before
 * SetMtLink.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#pragma warning disable 414
namespace LuaInterface
{
    public class LuaCGLuaEventPlayOther
    {

        /// <summary>
        /// Shares the LuaStatic.objs instance rather than holding its own copy.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Takes the target from argument 2 and passes it to CGLuaEventPlayOther.SetEvent; nothing
        /// is pushed back.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SetEvent(IntPtr L)   // 1 of 1
        {
            CGLuaEventPlayOther v1 = Funcs.GetObj(L, 1) as CGLuaEventPlayOther; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            GameObject gameObj = null;
            // lua_isnoneornil covers both a missing argument and an explicit nil, so
            // obj:SetEvent() and obj:SetEvent(nil) both pass null.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                // Any non-nil value must resolve to a GameObject, or this cast throws
                // InvalidCastException.
                gameObj = (GameObject)Funcs.GetObj(L, 2);
            }
            else
            {
                gameObj = null;
            }
            v1.SetEvent(gameObj); // call
            return 0;
        }
        /// <summary>
        /// Dumps the object into a new table under the name "CGLuaEventPlayOther", using a fresh
        /// dictionary for each call.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaEventPlayOther v1 = Funcs.GetObj(L, 1) as CGLuaEventPlayOther; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            Dictionary<object, bool> dicTable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, v1, "CGLuaEventPlayOther", 0, dicTable); // tb  
            return 1;
        }
        #region member operations



        /// <summary>
        /// Gives true when the userdata address is not a key in objs; otherwise it gives whether
        /// the stored reference compares equal to null. It never raises the nullobj error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr parameter = LuaDLL.lua_touserdata(L, 1);
            CGLuaEventPlayOther o = null;
            object obj = null;
            if (objs.TryGetValue(parameter.ToInt64(), out obj))
            {
                o = (CGLuaEventPlayOther)obj;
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
        /// Fills a new member table with SetEvent, get_isnil and unbind, then publishes it and its
        /// proxy, leaving the stack unchanged.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, SetEvent);
            LuaDLL.lua_setfield(L, -2, "SetEvent");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The duplicate survives lua_setglobal so the proxy can reference the member table
            // through __index.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGLuaEventPlayOther");

            LuaDLL.lua_newtable(L);

            // get table
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");

            LuaDLL.lua_setglobal(L, "mtpCGLuaEventPlayOther");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Reads mtCGLuaEventPlayOther and mtpCGLuaEvent, so both must already be published; misses
        /// in this member table continue into the CGLuaEvent member table.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaEventPlayOther");
            LuaDLL.lua_getglobal(L, "mtpCGLuaEvent");
            LuaDLL.lua_setmetatable(L, -2);

            // create meta table
            LuaDLL.lua_newtable(L);

            // meta fields
            LuaDLL.lua_pushstring(L, "CGLuaEventPlayOther");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L,__towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // metatable link to member
            LuaDLL.lua_newtable(L); // create members
            LuaDLL.lua_getglobal(L, "createcstable"); // get createcstable function
            // Each push raises the stack by one, so the repeated -4 picks the member table, then
            // the meta table, then the members table.
            LuaDLL.lua_pushvalue(L, -4); // push member
            LuaDLL.lua_pushvalue(L, -4); // push get
            LuaDLL.lua_pushvalue(L, -4); // push set
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the members table and installs it on the meta table, which the next call
            // publishes as CGLuaEventPlayOther.
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_setglobal(L, "CGLuaEventPlayOther");

            // pop tb
            LuaDLL.lua_pop(L, 1);
        }
        #endregion
    } // class
} // namespace
