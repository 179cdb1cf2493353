/*
 * Binds the ByteArray wrapper to Lua, exposing its bytes as a Lua array table and its length as a
 * number. Register builds the method table (unbind, get_bytes, get_length), stores it as
 * mtByteArray and adds a proxy mtpByteArray whose __index points to it. SetMtLink needs that
 * global to be set already; it builds the metatable carrying name, __gc and __towatch and
 * publishes it as the global ByteArray. The two getters find the userdata through LuaStatic.GetObj
 * and turn any thrown exception into a Lua error carrying the exception text.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaByteArray
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ByteArray obj = Funcs.GetObj(L, 1) as ByteArray;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            Dictionary<object, bool> t = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "ByteArray", 0, t);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_bytes));
            LuaDLL.lua_setfield(L, -2, "get_bytes");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_length));
            LuaDLL.lua_setfield(L, -2, "get_length");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtByteArray");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpByteArray");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // No parent metatable is linked here, so the method table has no fallback beyond its
            // own entries.
            LuaDLL.lua_getglobal(L, "mtByteArray");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ByteArray");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ByteArray");
            LuaDLL.lua_pop(L, 1);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bytes(IntPtr L)
        {
            try
            {
                IntPtr p = LuaDLL.lua_touserdata(L, 1);
                ByteArray arr = null;
                object o = null;
                // A userdata address that LuaStatic.GetObj does not know raises a Lua error before
                // any table is pushed.
                if (LuaStatic.GetObj(p, out o))
                {
                    arr = (ByteArray)o;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaDLL.lua_error(L);
                    return 1;
                }

                // Each byte is pushed as an integer at a 1-based key, so bytes {7, 9} give {[1]=7,
                // [2]=9}. A null bytes array makes the foreach throw, and the catch below turns
                // that into a traceback and a Lua error.
                int j = 0;
                LuaDLL.lua_newtable(L);
                foreach (byte b in arr.bytes)
                {
                    LuaDLL.lua_pushinteger(L, b);
                    j += 1;
                    LuaDLL.lua_pushnumber(L, j);
                    LuaDLL.lua_insert(L, -2);
                    LuaDLL.lua_settable(L, -3);
                }
                return 1;
            }
            catch (Exception err)
            {
                LuaStatic.traceback(L, err.ToString());
            }
            // Reached only after the catch, since every path inside the try returns.
            LuaDLL.lua_error(L);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_length(IntPtr L)
        {
            try
            {
                IntPtr p = LuaDLL.lua_touserdata(L, 1);
                object o = null;
                if (LuaStatic.GetObj(p, out o))
                {
                    ByteArray arr = (ByteArray)o;
                    // ByteArray.get_length reports 0 for a null bytes array, so this path pushes 0
                    // instead of throwing.
                    LuaDLL.lua_pushnumber(L, arr.get_length());
                    return 1;
                }

                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }
            catch (Exception err)
            {
                LuaStatic.traceback(L, err.ToString());
                LuaDLL.lua_error(L);
                return 1;
            }
        }
    }
}
