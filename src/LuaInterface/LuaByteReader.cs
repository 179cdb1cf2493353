/*
 * Binds ByteReader to Lua. get_canRead and the two ReadLine callbacks act on a reader found in the
 * shared objs dictionary by userdata address, while Open, ByteReaderWithBytes and
 * ByteReaderWithTextAsset create readers and push them to Lua. The instance callbacks tell two
 * failures apart: an address with no entry ("Lua traceback:") and an entry that is not a
 * ByteReader ("nullobj call"); both end in a Lua error. Register stores the method table as
 * mtByteReader with an __index proxy mtpByteReader, and SetMtLink, run afterwards, publishes the
 * metatable as the global ByteReader.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaByteReader
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        internal static LuaL_Reg[] mfuncs = null;
        internal static LuaL_Reg[] mMetafuncs =null;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_canRead(IntPtr L)
        {
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            ByteReader obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                // The as-cast gives null instead of throwing when the stored object is of another
                // type, which is what routes that case to the "nullobj call" error.
                obj = o as ByteReader;
                if (null == obj)
                {
                    LuaStatic.traceback(L, "nullobj call");
                    LuaDLL.lua_error(L);
                    return 1;
                }
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushboolean(L, obj.canRead);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Open(IntPtr L)
        {
            string name = null;
            name = LuaDLL.lua_tostring(L, 1);
            ByteReader objReturn = ByteReader.Open(name);
            // The type name given to Lua defaults to the reader's runtime class name. A second
            // argument replaces it whenever lua_isstring accepts it, which in standard Lua
            // includes numbers.
            string type = objReturn == null ? string.Empty : objReturn.GetType().Name;
            if (LuaDLL.lua_isstring(L, 2))
            {
                type = LuaDLL.lua_tostring(L, 2);
            }
            if (null == objReturn)
            {
                // When ByteReader.Open returns null, the null is still pushed with an empty type
                // name, and any type argument is ignored.
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, objReturn, type);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadLine(IntPtr L)
        {
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            ByteReader obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = o as ByteReader;
                if (null == obj)
                {
                    LuaStatic.traceback(L, "nullobj call");
                    LuaDLL.lua_error(L);
                    return 1;
                }
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

            string objReturn = obj.ReadLine();
            LuaDLL.lua_pushstring(L, objReturn);
            objs[p.ToInt64()] = obj;
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadLine2(IntPtr L)
        {
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            ByteReader obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = o as ByteReader;
                if (null == obj)
                {
                    LuaStatic.traceback(L, "nullobj call");
                    LuaDLL.lua_error(L);
                    return 1;
                }
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaDLL.lua_error(L);
                return 1;
            }

            bool trim = false;
            // lua_toboolean gives false for a missing, nil or false second argument, so ReadLine
            // receives false by default.
            trim = LuaDLL.lua_toboolean(L, 2);
            string objReturn = obj.ReadLine(trim);
            LuaDLL.lua_pushstring(L, objReturn);
            objs[p.ToInt64()] = obj;
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ByteReaderWithBytes(IntPtr L)
        {
            byte[] bytes = null;
            // Userdata is tried first and must be a ByteArray registered in objs: an unknown
            // address throws KeyNotFoundException and another type throws InvalidCastException. A
            // Lua string is read as raw bytes, and any other argument leaves bytes null, which is
            // still passed to the ByteReader constructor.
            if (LuaDLL.lua_isuserdata(L, 1))
            {
                IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
                ByteArray array = (ByteArray)objs[ptr.ToInt64()];
                bytes = array.bytes;
            }
            else if (LuaDLL.lua_isstring(L, 1))
            {
                bytes = LuaDLL.lua_tolstring(L, 1);
            }
            else
            {
                bytes = null;
            }
            ByteReader objReturn = new ByteReader(bytes);
            // The new reader is pushed with the type name ByteReader whatever the input was.
            LuaStatic.addGameObject2Lua(L, objReturn, "ByteReader");
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ByteReaderWithTextAsset(IntPtr L)
        {
            UnityEngine.TextAsset asset = null;
            UnityEngine.TextAsset defaultValue = null;
            // Only an explicit nil leaves the asset null; lua_isnil is false for an absent
            // argument, which then goes through the userdata lookup.
            if (!LuaDLL.lua_isnil(L, 1))
            {
                IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
                defaultValue = (UnityEngine.TextAsset)objs[ptr.ToInt64()];
            }
            asset = defaultValue;
            ByteReader objReturn = new ByteReader(asset);
            LuaStatic.addGameObject2Lua(L, objReturn, "ByteReader");
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_canRead));
            LuaDLL.lua_setfield(L, -2, "get_canRead");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Open));
            LuaDLL.lua_setfield(L, -2, "Open");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadLine));
            LuaDLL.lua_setfield(L, -2, "ReadLine");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadLine2));
            LuaDLL.lua_setfield(L, -2, "ReadLine2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ByteReaderWithBytes));
            LuaDLL.lua_setfield(L, -2, "ByteReaderWithBytes");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ByteReaderWithTextAsset));
            LuaDLL.lua_setfield(L, -2, "ByteReaderWithTextAsset");
            // Same stack pattern as the other bindings. The method table is kept as mtByteReader,
            // a second table with __index set to it becomes mtpByteReader, and the pop leaves the
            // stack unchanged overall.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtByteReader");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpByteReader");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // mtByteReader gets no parent metatable here.
            LuaDLL.lua_getglobal(L, "mtByteReader");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ByteReader");
            LuaDLL.lua_setfield(L, -2, "name");
            // Here __gc is LuaStatic.removeGameObjectFrameCache, the function the other bindings
            // expose as unbind, and no __towatch entry is set.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_newtable(L);
            // The three pushvalue(-4) calls copy the method table, the metatable and the extra
            // table, in that order, as createcstable's arguments. The extra table then becomes the
            // metatable's own metatable.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ByteReader");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
