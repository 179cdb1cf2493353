/*
 * Exposes System.IO.BinaryReader to Lua as static LuaCSFunction callbacks that take the reader
 * userdata as argument 1 and push one result. Register builds the method table, stores it as
 * global mtBinaryReader and as the __index of global mtpBinaryReader. SetMtLink then builds the
 * global BinaryReader table, and it must run after Register because it reads mtBinaryReader.
 * Readers are made by Create from an Octets userdata or by CreateFromLuaString from a Lua string,
 * each over a MemoryStream, and handed to Lua through LuaStatic.addGameObject2Lua. Methods find
 * the reader either with Funcs.GetObj or by looking up the userdata address in the shared objs
 * dictionary, and report failures through LuaStatic.traceback followed by lua_error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LuaFramework;
using LuaInterface;
using System.Text;
using LuaAPI = LuaInterface.LuaDLL;
using System.IO;

namespace LuaInterface
{
    public class LuaBinaryReader
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, keyed by the address of a userdata block as
        /// a long. Create, ReadBytes, ReadUnicodeString, ReadUInt64, get_position and get_length
        /// resolve argument 1 through it, and a key that is not present is raised as a Lua error.
        /// </summary>
        public static readonly Dictionary<long, object> objs=LuaStatic.objs;
        /// <summary>
        /// Reads one byte and pushes it as a boolean. A read past the end throws
        /// EndOfStreamException, which is reported as a Lua error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadBoolean(System.IntPtr L)
        {
            // Argument 1 must resolve to a BinaryReader; the as-cast turns any other object into
            // null, so a wrong type takes the same error path as a missing object.
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            try
            {
                bool ret = obj.ReadBoolean();
                LuaAPI.lua_pushboolean(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                LuaStatic.traceback(L, e.ToString());
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        /// <summary>
        /// Pushes the next byte as an integer in 0..255; reading at end of stream throws, and the
        /// exception is caught and raised to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadByte(System.IntPtr L)
        {
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            try
            {
                byte ret = obj.ReadByte();
                LuaAPI.lua_pushinteger(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                LuaStatic.traceback(L, e.ToString());
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        /// <summary>
        /// Reads 8 bytes in BinaryReader's fixed little-endian order and pushes them as a Lua
        /// number with no conversion.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadDouble(System.IntPtr L)
        {
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            try
            {
                double ret = obj.ReadDouble();
                LuaAPI.lua_pushnumber(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                LuaStatic.traceback(L, e.ToString());
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        /// <summary>
        /// Reads 2 bytes and sign-extends them, so the bytes FF FF come out as -1.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadInt16(System.IntPtr L)
        {
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            try
            {
                short ret = obj.ReadInt16();
                LuaAPI.lua_pushinteger(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                LuaStatic.traceback(L, e.ToString());
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        /// <summary>
        /// Reads 4 bytes as a signed int and pushes them as an integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadInt32(System.IntPtr L)
        {
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            try
            {
                int ret = obj.ReadInt32();
                LuaAPI.lua_pushinteger(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                LuaStatic.traceback(L, e.ToString());
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        /// <summary>
        /// Reads one byte as signed, so the byte 0x80 gives -128 rather than 128.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadSByte(System.IntPtr L)
        {
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            try
            {
                sbyte ret = obj.ReadSByte();
                LuaAPI.lua_pushinteger(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                LuaStatic.traceback(L, e.ToString());
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        /// <summary>
        /// The float is widened exactly to double for lua_pushnumber, so a stored 0.1f shows up in
        /// Lua as about 0.100000001490116.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadSingle(System.IntPtr L)
        {
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            try
            {
                float ret = obj.ReadSingle();
                LuaAPI.lua_pushnumber(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                LuaStatic.traceback(L, e.ToString());
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        /// <summary>
        /// Pushed with lua_pushnumber, so the bytes FF FF arrive as 65535 and never as a negative
        /// value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadUInt16(System.IntPtr L)
        {
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            try
            {
                ushort ret = obj.ReadUInt16();
                LuaAPI.lua_pushnumber(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                LuaStatic.traceback(L, e.ToString());
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        /// <summary>
        /// Pushed as a double, which holds every uint exactly; the bytes FF FF FF FF become
        /// 4294967295.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadUInt32(System.IntPtr L)
        {
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            try
            {
                uint ret = obj.ReadUInt32();
                LuaAPI.lua_pushnumber(L, ret);
                return 1;
            }
            catch (Exception e)
            {
                LuaStatic.traceback(L, e.ToString());
                LuaAPI.lua_error(L);
                return 1;
            }
        }

        public static void Register(System.IntPtr L)
        {
            
            // Table T collects every Lua-callable entry; each setfield at -2 stores the function
            // just pushed into T and pops it, so T stays on top between pairs.
            LuaAPI.lua_newtable(L);
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadBoolean));
            LuaAPI.lua_setfield(L, -2, "ReadBoolean");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadByte));
            LuaAPI.lua_setfield(L, -2, "ReadByte");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadDouble));
            LuaAPI.lua_setfield(L, -2, "ReadDouble");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadInt16));
            LuaAPI.lua_setfield(L, -2, "ReadInt16");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadInt32));
            LuaAPI.lua_setfield(L, -2, "ReadInt32");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadSByte));
            LuaAPI.lua_setfield(L, -2, "ReadSByte");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadSingle));
            LuaAPI.lua_setfield(L, -2, "ReadSingle");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadUInt16));
            LuaAPI.lua_setfield(L, -2, "ReadUInt16");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadUInt32));
            LuaAPI.lua_setfield(L, -2, "ReadUInt32");
            
            // unbind maps to LuaStatic.removeGameObjectFrameCache, and the constructors Create and
            // CreateFromLuaString sit in the same table as the instance methods.
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaAPI.lua_setfield(L, -2, "unbind");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(Create));
            LuaAPI.lua_setfield(L, -2, "Create");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(CreateFromLuaString));
            LuaAPI.lua_setfield(L, -2, "CreateFromLuaString");


            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadBytes));
            LuaAPI.lua_setfield(L, -2, "ReadBytes");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadAllBytes));
            LuaAPI.lua_setfield(L, -2, "ReadAllBytes");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadInt64));
            LuaAPI.lua_setfield(L, -2, "ReadInt64");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadUInt64));
            LuaAPI.lua_setfield(L, -2, "ReadUInt64");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ReadUnicodeString));
            LuaAPI.lua_setfield(L, -2, "ReadUnicodeString");
            
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(get_position));
            LuaAPI.lua_setfield(L, -2, "get_position");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(get_length));
            LuaAPI.lua_setfield(L, -2, "get_length");
            
            // Duplicates T so that setglobal consumes the copy and T stays on the stack for the
            // next step.
            LuaAPI.lua_pushvalue(L, -1);
            LuaAPI.lua_setglobal(L, "mtBinaryReader");
            
            // Builds table P with P.__index = T; setglobal pops P, and the final pop removes T,
            // leaving the stack as it was on entry.
            LuaAPI.lua_newtable(L);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_setfield(L, -2, "__index");
            LuaAPI.lua_setglobal(L, "mtpBinaryReader");
            LuaAPI.lua_pop(L, 1);
            
        }

        /// <summary>
        /// Stack trace: [T], then meta table M gets name, __gc and __towatch, then C, then
        /// createcstable. Each pushvalue(-4) reaches three slots below the top, which after each
        /// push is T, then M, then C, so createcstable is called as (T, M, C).
        /// </summary>
        public static void SetMtLink(System.IntPtr L)
        {
            LuaAPI.lua_getglobal(L, "mtBinaryReader");
            LuaAPI.lua_newtable(L);
            LuaAPI.lua_pushstring(L, "BinaryReader");
            LuaAPI.lua_setfield(L, -2, "name");
            // Collection of the userdata is handed to LuaStatic.GameObjectGC.
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaAPI.lua_setfield(L, -2, "__gc");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaAPI.lua_setfield(L, -2, "__towatch");
            LuaAPI.lua_newtable(L);
            LuaAPI.lua_getglobal(L, "createcstable");
            LuaAPI.lua_pushvalue(L, -4);
            LuaAPI.lua_pushvalue(L, -4);
            LuaAPI.lua_pushvalue(L, -4);
            LuaAPI.lua_pcall(L, 3, 0, 0);
            // pcall has consumed the function and its arguments, so -2 is M and C becomes its
            // metatable. setglobal pops M into global BinaryReader, and the last pop removes T.
            LuaAPI.lua_setmetatable(L, -2);
            LuaAPI.lua_setglobal(L, "BinaryReader");
            LuaAPI.lua_pop(L, 1);
        }


        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Create(System.IntPtr L)
        {
            // Argument 1 must be an Octets userdata registered in objs, looked up by the address
            // of its userdata block.
            IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
            LANRAREL.Common.Octets buff = null;
            object tmpp = null;
            if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
            {
                buff = (LANRAREL.Common.Octets)tmpp;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaAPI.lua_error(L);
                return 1;
            }
            // The stream covers only bytes 0..size()-1 of buffer(), so room past size() is never
            // read; a 64-byte buffer with size 10 gives a 10-byte stream.
            var ms = new MemoryStream(buff.buffer(),0,buff.size());
            var binaryreader = new BinaryReader(ms);
            // The return of 1 relies on addGameObject2Lua leaving the new reader userdata on the
            // stack.
            LuaStatic.addGameObject2Lua(L, binaryreader, "BinaryReader");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreateFromLuaString(System.IntPtr L)
        {
            try
            {
                // Argument 1 is taken as a Lua string and read from position 0; any exception on
                // the way is raised as a Lua error.
                byte[] buff = LuaAPI.lua_tolstring(L, 1);
                var ms = new MemoryStream(buff);
                var binaryreader = new BinaryReader(ms);
                LuaStatic.addGameObject2Lua(L, binaryreader, "BinaryReader");
                return 1;
            }
            catch (Exception e)
            {
                string msg = e.ToString();
                LuaStatic.traceback(L, msg);
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadBytes(System.IntPtr L)
        {
            try
            {
                IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
                BinaryReader binaryreader = null;
                object tmpp = null;
                if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
                {
                    binaryreader = (BinaryReader)tmpp;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaAPI.lua_error(L);
                    return 1;
                }
                // A nil or absent count gives 0, which yields an empty string.
                // BinaryReader.ReadBytes returns fewer bytes when the stream ends early, so asking
                // for 10 with 4 left returns 4, while a negative count throws and becomes a Lua
                // error.
                int cnt = 0;
                if (!LuaAPI.lua_isnil(L, 2))
                {
                    cnt = LuaAPI.lua_tointeger(L, 2);
                }
                var rs = binaryreader.ReadBytes(cnt);
                // Pushed with an explicit length so zero bytes inside the data are kept.
                LuaAPI.lua_pushlstring(L, rs, rs.Length);
                return 1;
            }
            catch (Exception e)
            {
                string msg = e.ToString();
                LuaStatic.traceback(L, msg);
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadUnicodeString(System.IntPtr L)
        {
            try
            {
                IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
                BinaryReader binaryreader = null;
                object tmpp = null;
                if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
                {
                    binaryreader = (BinaryReader)tmpp;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaAPI.lua_error(L);
                    return 1;
                }
                // The count is in bytes, not characters. Encoding.Unicode is UTF-16 little-endian,
                // so 10 bytes decode to 5 code units.
                int cnt = 0;
                if (!LuaAPI.lua_isnil(L, 2))
                {
                    cnt = LuaAPI.lua_tointeger(L, 2);
                }
                var rs = binaryreader.ReadBytes(cnt);
                string rs2 = Encoding.Unicode.GetString(rs);
                LuaAPI.lua_pushstring(L, rs2);
                return 1;
            }
            catch (Exception e)
            {
                string msg = e.ToString();
                LuaStatic.traceback(L, msg);
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadAllBytes(System.IntPtr L)
        {
            try
            {
                // Unlike the other readers, a null object returns 0 values, so Lua gets nil
                // instead of an error. An object of another type makes the direct cast throw, and
                // that exception is caught.
                BinaryReader binaryreader = (BinaryReader)Funcs.GetObj(L, 1);
                if (null == binaryreader)
                {
                    return 0;
                }
                // Reads what is left from the current position: Length 100 at Position 30 gives
                // 70, and the reader then sits at the end of the stream.
                int cnt = (int)(binaryreader.BaseStream.Length - binaryreader.BaseStream.Position);
                var rs = binaryreader.ReadBytes(cnt);
                LuaAPI.lua_pushlstring(L, rs, rs.Length);
                return 1;
            }
            catch (Exception e)
            {
                string msg = e.ToString();
                LuaStatic.traceback(L, msg);
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadUInt64(System.IntPtr L)
        {
            try
            {
                IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
                BinaryReader binaryreader = null;
                object tmpp = null;
                if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
                {
                    binaryreader = (BinaryReader)tmpp;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaAPI.lua_error(L);
                    return 1;
                }
                // Reads 8 little-endian bytes and returns them to Lua as the byte string built by
                // LuaUInt64.UInt64ToBytes, not as a Lua number.
                var rs = LuaUInt64.UInt64ToBytes(binaryreader.ReadUInt64());
                LuaAPI.lua_pushlstring(L, rs, rs.Length);
                return 1;
            }
            catch (Exception e)
            {
                string msg = e.ToString();
                LuaStatic.traceback(L, msg);
                LuaAPI.lua_error(L);
                return 1;
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadInt64(System.IntPtr L)
        {
            // Shares ReadUInt64's path: the same 8 bytes are read and returned in the same
            // byte-string form, with no separate signed handling here.
            return ReadUInt64(L);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_position(System.IntPtr L)
        {
            // msg is set only in the catch; the error is raised after the try, because the success
            // path returns from inside it.
            string msg;
            try
            {
                IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
                BinaryReader get = null;
                object tmpp = null;
                if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
                {
                    get = (BinaryReader)tmpp;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaAPI.lua_error(L);
                    return 1;
                }
                // The position is pushed as a double, which is exact for offsets up to 2^53.
                long ret = get.BaseStream.Position;
                LuaAPI.lua_pushnumber(L, ret);
                objs[ptr.ToInt64()] = get;
                return 1;
            }
            catch (System.Exception e)
            {
                msg = e.ToString();
            }
            LuaStatic.traceback(L, msg);
            LuaAPI.lua_error(L);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_length(System.IntPtr L)
        {
            string msg;
            try
            {
                IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
                BinaryReader get = null;
                object tmpp = null;
                if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
                {
                    get = (BinaryReader)tmpp;
                }
                else
                {
                    LuaStatic.traceback(L, "Lua traceback:");
                    LuaAPI.lua_error(L);
                    return 1;
                }
                // Reports the full stream length, whatever the current position is.
                long ret = get.BaseStream.Length;
                LuaAPI.lua_pushnumber(L, ret);
                objs[ptr.ToInt64()] = get;
                return 1;
            }
            catch (System.Exception e)
            {
                msg = e.ToString();
            }
            LuaStatic.traceback(L, msg);
            LuaAPI.lua_error(L);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            BinaryReader obj = Funcs.GetObj(L, 1) as BinaryReader;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // A fresh cache per call means no entries carry over between dumps. DumpValue receives
            // the new empty table on top of the stack, with depth 0.
            Dictionary<object, bool> _memberCache = new Dictionary<object, bool>();
            LuaAPI.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "BinaryReader", 0, _memberCache);
            return 1;
        }
    }
}
