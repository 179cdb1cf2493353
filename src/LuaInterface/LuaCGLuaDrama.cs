/*
 * Exposes CGLuaDrama objects to Lua. Each static callback takes the wrapped object from stack slot
 * 1, checks it, and then reads or writes qte_type, calls Stop, or dumps the object for inspection.
 * Register must run first: it builds the member table holding these callbacks, publishes it as the
 * global mtCGLuaDrama, and adds a proxy mtpCGLuaDrama whose __index points at it. SetMtLink then
 * chains the member table to mtpWDrama and builds the CGLuaDrama global carrying name, __gc and
 * __towatch. Both methods leave the Lua stack as they found it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#pragma warning disable 414
namespace LuaInterface
{
    public class LuaCGLuaDrama
    {

        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, not a copy; readonly only fixes
        /// the reference, so entries added elsewhere are visible here. get_isnil uses userdata
        /// addresses, widened to 64 bits, as the keys.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Returns qte_type to Lua as its integer value, so scripts compare it against numbers
        /// rather than enum names. The return of 1 counts the one pushed value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_qte_type(IntPtr L)   // 1 of 1
        {
            CGLuaDrama v1 = Funcs.GetObj(L, 1) as CGLuaDrama; // ptr
            // A receiver that is unresolved or of the wrong type raises a Lua error with a
            // traceback instead of being dereferenced. Every callback in this class except
            // get_isnil opens with this same guard.
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            LuaDLL.lua_pushinteger(L, (int)v1.qte_type); // push retval
            return 1;
        }
        /// <summary>
        /// Accepts any integer for qte_type because the enum cast does no range check. A non-number
        /// argument reads as 0 through lua_tointeger. The callback returns 0 because it pushes
        /// nothing.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_qte_type(IntPtr L)   // 1 of 1
        {
            CGLuaDrama v1 = Funcs.GetObj(L, 1) as CGLuaDrama; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            CGLuaDrama.QTE_TYPE qte_type = (CGLuaDrama.QTE_TYPE)LuaDLL.lua_tointeger(L, 2); // arg
            v1.qte_type = qte_type;
            return 0;
        }
        /// <summary>
        /// Forwards to CGLuaDrama.Stop with no arguments and pushes no results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int Stop(IntPtr L)   // 1 of 1
        {
            CGLuaDrama v1 = Funcs.GetObj(L, 1) as CGLuaDrama; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            v1.Stop(); // call
            return 0;
        }
        /// <summary>
        /// Answers __towatch by pushing a new table and letting LuaDump.DumpValue fill it from the
        /// object under the type name "CGLuaDrama". A fresh dictionary is passed on each call, so
        /// no state carries over between dumps.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaDrama v1 = Funcs.GetObj(L, 1) as CGLuaDrama; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            Dictionary<object, bool> dicTable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, v1, "CGLuaDrama", 0, dicTable); // tb  
            return 1;
        }
        #region member operations




        /// <summary>
        /// Reports true when the userdata address in slot 1 is not a key in objs; otherwise it
        /// reports whether the stored reference compares equal to null. Unlike the other callbacks
        /// it never raises the nullobj error, so scripts can probe a released wrapper with it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr parameter = LuaDLL.lua_touserdata(L, 1);
            CGLuaDrama o = null;
            object obj = null;
            if (objs.TryGetValue(parameter.ToInt64(), out obj))
            {
                o = (CGLuaDrama)obj;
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
        /// Keeps the stack balanced: the member table is pushed, a copy goes to mtCGLuaDrama, the
        /// proxy is built and stored by lua_setglobal, and the final pop removes the member table.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_qte_type);
            LuaDLL.lua_setfield(L, -2, "get_qte_type");

            LuaDLL.lua_pushstdcallcfunction(L, set_qte_type);
            LuaDLL.lua_setfield(L, -2, "set_qte_type");

            LuaDLL.lua_pushstdcallcfunction(L, Stop);
            LuaDLL.lua_setfield(L, -2, "Stop");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The copy is needed because lua_setglobal pops its value, and the member table must
            // stay on the stack so the proxy's __index can point at it.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGLuaDrama");

            LuaDLL.lua_newtable(L);

            // get table
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");

            LuaDLL.lua_setglobal(L, "mtpCGLuaDrama");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Must run after Register for this class and after whatever publishes mtpWDrama, since it
        /// reads both globals. Lookups that miss in mtCGLuaDrama fall through to mtpWDrama's
        /// __index; if mtpWDrama is nil, lua_setmetatable leaves the member table with no parent.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaDrama");
            LuaDLL.lua_getglobal(L, "mtpWDrama");
            LuaDLL.lua_setmetatable(L, -2);

            // create meta table
            LuaDLL.lua_newtable(L);

            // meta fields
            LuaDLL.lua_pushstring(L, "CGLuaDrama");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L,__towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // metatable link to member
            LuaDLL.lua_newtable(L); // create members
            LuaDLL.lua_getglobal(L, "createcstable"); // get createcstable function
            // Each -4 reaches a different slot because every push moves the stack up by one. The
            // three copies are therefore the member table, the new meta table and the new members
            // table, in that order.
            LuaDLL.lua_pushvalue(L, -4); // push member
            LuaDLL.lua_pushvalue(L, -4); // push get
            LuaDLL.lua_pushvalue(L, -4); // push set
            // Calls createcstable with those three values and discards any results, leaving the
            // member table, the meta table and the members table on the stack.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the members table and installs it as the metatable of the meta table.
            LuaDLL.lua_setmetatable(L, -2);

            // Publishes the meta table as CGLuaDrama; the pop that follows removes mtCGLuaDrama
            // and restores the stack.
            LuaDLL.lua_setglobal(L, "CGLuaDrama");

            // pop tb
            LuaDLL.lua_pop(L, 1);
        }
        #endregion
    } // class
} // namespace
