/*
 * Exposes Octets byte buffers to Lua. Most callbacks take the buffer from stack slot 1, call the
 * matching Octets member and push the result. Register publishes the callbacks as mtOctets with a
 * proxy mtpOctets, and SetMtLink later reads mtOctets back to build the global Octets through
 * createcstable, so it must follow Register. Buffers enter Lua through the Octets constructor
 * callback, fromString and replace, all via LuaStatic.addGameObject2Lua. getBytes and replace find
 * their buffer in LuaStatic.objs by userdata address instead of through Funcs.GetObj.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using LANRAREL.Common;

namespace LuaInterface
{
    /// <summary>
    /// Lua bindings for LANRAREL.Common.Octets byte buffers. They use the same registry and error style
    /// as LuaObject.
    /// </summary>
    public class LuaOctets
    {
        /// <summary>
        /// The same dictionary instance as LuaObject.objs. getBytes and replace index it by
        /// userdata address, and replace also writes to it.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int getStringUnicode(IntPtr L)
        {
            // The as cast here is plain C#, with no Unity overload, so only a value that is not an
            // Octets gives null and raises "nullobj call".
            LANRAREL.Common.Octets obj = Funcs.GetObj(L, 1) as LANRAREL.Common.Octets;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string ret = obj.getStringUnicode();
            LuaDLL.lua_pushstring(L, ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int setStringUnicode(IntPtr L)
        {
            LANRAREL.Common.Octets obj = Funcs.GetObj(L, 1) as LANRAREL.Common.Octets;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            System.String arg1 = null;
            // A Lua number is accepted and passed on as its text.
            arg1 = LuaDLL.lua_tostring(L, 2);
            obj.setStringUnicode(arg1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int size(IntPtr L)
        {
            LANRAREL.Common.Octets obj = Funcs.GetObj(L, 1) as LANRAREL.Common.Octets;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int ret = obj.size();
            LuaDLL.lua_pushinteger(L, ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int getByte(IntPtr L)
        {
            LANRAREL.Common.Octets obj = Funcs.GetObj(L, 1) as LANRAREL.Common.Octets;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int arg1 = 0;
            // The index goes to Octets.getByte exactly as Lua gave it, with no 0- or 1-based
            // adjustment; getByte decides what is in range.
            arg1 = LuaDLL.lua_tointeger(L, 2);
            Byte ret = obj.getByte(arg1);
            // The byte widens to an integer in 0..255.
            LuaDLL.lua_pushinteger(L, ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int setByte(IntPtr L)
        {
            LANRAREL.Common.Octets obj = Funcs.GetObj(L, 1) as LANRAREL.Common.Octets;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int arg1 = 0;
            arg1 = LuaDLL.lua_tointeger(L, 2);
            Byte arg2 = 0;
            // The unchecked cast keeps only the low 8 bits: 300 becomes 44 and -1 becomes 255.
            arg2 = (Byte)LuaDLL.lua_tointeger(L, 3);
            obj.setByte(arg1,arg2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int getStringUTF8(IntPtr L)
        {
            LANRAREL.Common.Octets obj = Funcs.GetObj(L, 1) as LANRAREL.Common.Octets;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string str = obj.getStringUTF8();
            LuaDLL.lua_pushstring(L, str);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int getStringUnicodeFromPage936(IntPtr L)
        {
            LANRAREL.Common.Octets obj = Funcs.GetObj(L, 1) as LANRAREL.Common.Octets;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Only forwards the string produced by Octets.getStringUnicodeFromPage936; this
            // callback does no conversion of its own.
            string str = obj.getStringUnicodeFromPage936();
            LuaDLL.lua_pushstring(L, str);
            return 1;
        }

        /// <summary>
        /// Constructor callback: ignores every Lua argument, builds an Octets with its
        /// parameterless constructor and returns it with the tag "Octets".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int Octets(IntPtr L)
        {
				{
					LANRAREL.Common.Octets gen_ret = new LANRAREL.Common.Octets();
					LuaStatic.addGameObject2Lua(L, gen_ret, "Octets");
                    return 1;
				}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int __towatch(IntPtr L)
        {
            LANRAREL.Common.Octets obj = Funcs.GetObj(L, 1) as LANRAREL.Common.Octets;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same debug hook as LuaObject.__towatch, but labelled "Octets".
            Dictionary<object, bool> out_dic = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Octets", 0, out_dic);
            return 1;
        }

        /// <summary>
        /// Same stack layout as LuaObject.Register: build the method table, copy it into mtOctets,
        /// make mtpOctets with __index pointing at it, then pop. unbind maps to
        /// LuaStatic.removeGameObjectFrameCache.
        /// </summary>
        static public void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, getStringUnicode);
            LuaDLL.lua_setfield(L, -2, "getStringUnicode");
            LuaDLL.lua_pushstdcallcfunction(L, setStringUnicode);
            LuaDLL.lua_setfield(L, -2, "setStringUnicode");
            LuaDLL.lua_pushstdcallcfunction(L, size);
            LuaDLL.lua_setfield(L, -2, "size");
            LuaDLL.lua_pushstdcallcfunction(L, getByte);
            LuaDLL.lua_setfield(L, -2, "getByte");
            LuaDLL.lua_pushstdcallcfunction(L, setByte);
            LuaDLL.lua_setfield(L, -2, "setByte");
            LuaDLL.lua_pushstdcallcfunction(L, getStringUTF8);
            LuaDLL.lua_setfield(L, -2, "getStringUTF8");
            LuaDLL.lua_pushstdcallcfunction(L, getStringUnicodeFromPage936);
            LuaDLL.lua_setfield(L, -2, "getStringUnicodeFromPage936");
            LuaDLL.lua_pushstdcallcfunction(L, Octets);
            LuaDLL.lua_setfield(L, -2, "Octets");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushstdcallcfunction(L, getBytes);
            LuaDLL.lua_setfield(L, -2, "getBytes");
            LuaDLL.lua_pushstdcallcfunction(L, replace);
            LuaDLL.lua_setfield(L, -2, "replace");
            LuaDLL.lua_pushstdcallcfunction(L, fromString);
            LuaDLL.lua_setfield(L, -2, "fromString");


            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtOctets");

            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpOctets");

            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Mirrors LuaObject.SetMtLink: meta gets the name "Octets" plus __gc and __towatch,
        /// createcstable receives (mtOctets, meta, table), table becomes meta's metatable, meta
        /// becomes global Octets, and the last pop removes mtOctets.
        /// </summary>
        static public void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtOctets");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Octets");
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
            LuaDLL.lua_setglobal(L, "Octets");


            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// An address not in objs raises a traceback error. Any exception, including a failed cast
        /// when the entry is not an Octets, becomes a Lua error carrying the exception text.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int getBytes(IntPtr L)
        {
            try
            {
                IntPtr arg1 = LuaDLL.lua_touserdata(L, 1);
                LANRAREL.Common.Octets oct = null;
                object self = null;
                if (objs.TryGetValue(arg1.ToInt64(), out self))
                {
                    oct = (LANRAREL.Common.Octets)self;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                byte[] bytes = oct.getBytes();
                // Passing an explicit length keeps embedded zero bytes, so the bytes {1, 0, 2}
                // give a Lua string of length 3.
                LuaDLL.lua_pushlstring(L, bytes, bytes.Length);
                return 1;
            }
            catch (System.Exception e)
            {
                string errStr = e.ToString();
                LuaStatic.traceback(L, errStr);
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int replace(IntPtr L)
        {
            try
            {
                IntPtr arg1 = LuaDLL.lua_touserdata(L, 1);
                LANRAREL.Common.Octets oct = null;
                object self = null;
                if (objs.TryGetValue(arg1.ToInt64(), out self))
                {
                    oct = (LANRAREL.Common.Octets)self;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaDLL.lua_error(L);
                    return 1;
                }
                byte[] bytes = null;
                // Argument 2 may be a registered ByteArray userdata, whose bytes field is used, or
                // anything else, which goes through lua_tolstring.
                if (LuaDLL.lua_isuserdata(L, 2))
                {
                    object temp_arg2 = null;
                    System.IntPtr ptr_arg2 = LuaDLL.lua_touserdata(L, 2);
                    // Uses the indexer rather than TryGetValue, so an unregistered userdata throws
                    // KeyNotFoundException and a non-ByteArray entry throws InvalidCastException;
                    // both reach the catch below and become Lua errors.
                    temp_arg2 = objs[ptr_arg2.ToInt64()];
                    ByteArray ba = (ByteArray)temp_arg2;
                    bytes = ba.bytes;
                }
                else
                {
                    bytes = LuaDLL.lua_tolstring(L, 2);
                }
                LANRAREL.Common.Octets ret = oct.replace(bytes);

                // The Octets returned by oct.replace is pushed as a new Lua value, tagged from
                // slot 3 if that is a string or number, otherwise with its type name.
                string debug_tag = ret == null ? string.Empty : ret.GetType().Name;
                if (LuaDLL.lua_isstring(L, 3))
                    debug_tag = LuaDLL.lua_tostring(L, 3);
                if (ret == null)
                {
                    LuaStatic.addGameObject2Lua(L, null, string.Empty);
                }
                else
                {
                    LuaStatic.addGameObject2Lua(L, ret, debug_tag);
                }

                objs[arg1.ToInt64()] = oct;
                return 1;
            }
            catch (System.Exception e)
            {
                string errStr = e.ToString();
                LuaStatic.traceback(L, errStr);
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int fromString(IntPtr L)
        {
            // Reads the top of the stack, not slot 1, so both Octets.fromString(s) and
            // buf:fromString(s) use the string. Its bytes go to the Octets(byte[]) constructor,
            // and the new buffer is returned tagged "Octets".
            byte[] bytes = LuaDLL.lua_tolstring(L, -1);
            LuaStatic.addGameObject2Lua(L, new LANRAREL.Common.Octets(bytes), "Octets");
            return 1;
        }
    }
}
