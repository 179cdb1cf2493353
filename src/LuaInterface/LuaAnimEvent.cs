/*
 * Exposes AnimEvent to Lua through nil checking, unbinding, a watch dump and SetMsgTable, which
 * passes two Lua tables to the component as registry references. The wrapped object is found
 * either with Funcs.GetObj or by looking up its userdata address in the shared objs map. Register
 * publishes the method table as mtAnimEvent and a proxy whose __index points at it as
 * mtpAnimEvent. SetMtLink must come after Register: it chains mtAnimEvent under mtpMonoBehaviour
 * and creates the global AnimEvent through createcstable, with __gc and __towatch attached.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LuaAnimEvent
    {
        /// <summary>
        /// Shared with every binding through LuaStatic.objs and keyed by the userdata address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            AnimEvent obj = Funcs.GetObj(L, 1) as AnimEvent;
            // An absent or wrongly typed argument 1 gives null, raised as a "nullobj call" Lua
            // error. Each dump starts with a new memo.
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> memo = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "AnimEvent", 0, memo);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr intPtr = LuaDLL.lua_touserdata(L, 1);
            AnimEvent returnValue = null;
            object obj2 = null;
            if (objs.TryGetValue(intPtr.ToInt64(), out obj2))
            {
                returnValue = (AnimEvent) obj2;
                LuaDLL.lua_pushboolean(L, returnValue == null);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, true);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // Only get_isnil, unbind and SetMsgTable sit in the method table. __towatch is
            // attached later by SetMtLink as a metamethod.
            LuaDLL.lua_pushstdcallcfunction(L, SetMsgTable);
            LuaDLL.lua_setfield(L, -2, "SetMsgTable");

            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAnimEvent");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAnimEvent");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Reads the globals set by Register and the MonoBehaviour binding, and leaves the
            // stack balanced.
            LuaDLL.lua_getglobal(L, "mtAnimEvent");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "AnimEvent");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The three pushvalue(-4) calls copy the method table, the named table and the empty
            // table, in that order, as createcstable's arguments.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "AnimEvent");
            LuaDLL.lua_pop(L, 1);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetMsgTable(IntPtr L)
        {
            string message;
            try
            {
                IntPtr intPtr = LuaDLL.lua_touserdata(L, 1);
                AnimEvent animEvent = null;
                object obj2 = null;
                if (objs.TryGetValue(intPtr.ToInt64(), out obj2))
                {
                    animEvent = (AnimEvent) obj2;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                if (!LuaDLL.lua_istable(L, 2))
                {
                    LuaStatic.traceback(L, "SetMsgTable #2 must be a table");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                if (!LuaDLL.lua_istable(L, 3))
                {
                    LuaStatic.traceback(L, "SetMsgTable #3 must be a table");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                // Copies of arguments 2 and 3 are pushed one at a time so each reference is taken
                // from a copy at the top of the stack. The first reference becomes id and the
                // second send, and every call takes two new references.
                LuaDLL.lua_pushvalue(L, 2);
                int id = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
                LuaDLL.lua_pushvalue(L, 3);
                int send = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
                animEvent.SetMsgTable(id, send);
                return 0;
            }
            catch (Exception exception)
            {
                message = exception.ToString();
            }
            LuaStatic.traceback(L, message);
            LuaDLL.lua_error(L);
            return 1;
        }
    }
}
