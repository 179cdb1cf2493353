/*
 * Exposes System.IO.BinaryWriter to Lua in the same pattern as the reader bindings: static
 * LuaCSFunction callbacks take the writer userdata as argument 1. Register builds a method table,
 * stores it as mtBinaryWriter and as the __index of mtpBinaryWriter, and SetMtLink builds the
 * global BinaryWriter table after Register. Create makes a writer over a growable MemoryStream,
 * the Write methods append values and push nothing, and ToOctets turns the written bytes into an
 * Octets userdata of the kind the reader's Create accepts. A writer that cannot be found is raised
 * as a Lua error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LuaFramework;
using LuaInterface;
using System.Runtime.InteropServices;
using LuaAPI = LuaInterface.LuaDLL;
using System.IO;

namespace LuaInterface
{
    public class LuaBinaryWriter
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, and so also the one behind
        /// LuaBinaryReader.objs, keyed by userdata address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteBoolean(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // Follows Lua truthiness, so only nil and false give false and 0 gives true.
            // BinaryWriter stores the bool as one byte, 1 or 0.
            bool fieldTemp = false;
            fieldTemp = LuaAPI.lua_toboolean(L, 2);
            obj.Write(fieldTemp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteByte(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // Narrowed in C#'s default unchecked context, so 300 writes 44 and -1 writes 255.
            byte fieldTemp = 0;
            fieldTemp = (byte)LuaAPI.lua_tointeger(L, 2);
            obj.Write(fieldTemp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteDouble(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // Written as 8 bytes in BinaryWriter's little-endian order.
            double fieldTemp = 0;
            fieldTemp = (double)LuaAPI.lua_tonumber(L, 2);
            obj.Write((double)fieldTemp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteSingle(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // The double is rounded to the nearest float and written as 4 bytes.
            float fieldTemp = 0;
            fieldTemp = (float)LuaAPI.lua_tonumber(L, 2);
            obj.Write((float)fieldTemp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteInt32(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            int fieldTemp = 0;
            fieldTemp = LuaAPI.lua_tointeger(L, 2);
            obj.Write(fieldTemp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteSByte(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // Unchecked narrowing to signed: 200 writes the byte 0xC8, which reads back as -56.
            sbyte fieldTemp = 0;
            fieldTemp = (sbyte)LuaAPI.lua_tointeger(L, 2);
            obj.Write(fieldTemp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteInt16(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // Unchecked narrowing to 16 bits: 40000 is written as -25536.
            short fieldTemp = 0;
            fieldTemp = (short)LuaAPI.lua_tointeger(L, 2);
            obj.Write(fieldTemp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteUInt32(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // Goes through lua_tonumber rather than lua_tointeger, so values above int range such
            // as 3000000000 reach the uint cast intact.
            uint fieldTemp = 0;
            fieldTemp = (uint)LuaAPI.lua_tonumber(L, 2);
            obj.Write(fieldTemp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteUInt16(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // Also read through lua_tonumber, so 65535 writes the bytes FF FF.
            ushort fieldTemp = 0;
            fieldTemp = (ushort)LuaAPI.lua_tonumber(L, 2);
            obj.Write(fieldTemp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            BinaryWriter obj = Funcs.GetObj(L, 1) as BinaryWriter;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaAPI.lua_error(L);
                return 1;
            }
            // A fresh cache per call means no entries carry over between dumps.
            Dictionary<object, bool> _memberCache = new Dictionary<object, bool>();
            LuaAPI.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "BinaryWriter", 0, _memberCache);
            return 1;
        }
        public static void Register(System.IntPtr L)
        {
            // Same stack shape as the reader's Register: fields go into table T at -2, T is
            // published as mtBinaryWriter and wrapped as __index of mtpBinaryWriter, then popped
            // so the stack is balanced.
            LuaAPI.lua_newtable(L);
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteBoolean));
            LuaAPI.lua_setfield(L, -2, "WriteBoolean");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteByte));
            LuaAPI.lua_setfield(L, -2, "WriteByte");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteDouble));
            LuaAPI.lua_setfield(L, -2, "WriteDouble");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteSingle));
            LuaAPI.lua_setfield(L, -2, "WriteSingle");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteInt32));
            LuaAPI.lua_setfield(L, -2, "WriteInt32");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteSByte));
            LuaAPI.lua_setfield(L, -2, "WriteSByte");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteInt16));
            LuaAPI.lua_setfield(L, -2, "WriteInt16");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteUInt32));
            LuaAPI.lua_setfield(L, -2, "WriteUInt32");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteUInt16));
            LuaAPI.lua_setfield(L, -2, "WriteUInt16");
            
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaAPI.lua_setfield(L, -2, "unbind");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(Create));
            LuaAPI.lua_setfield(L, -2, "Create");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(ToOctets));
            LuaAPI.lua_setfield(L, -2, "ToOctets");

            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteBytes));
            LuaAPI.lua_setfield(L, -2, "WriteBytes");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteInt64));
            LuaAPI.lua_setfield(L, -2, "WriteInt64");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteUInt64));
            LuaAPI.lua_setfield(L, -2, "WriteUInt64");
            LuaAPI.lua_pushstdcallcfunction(L, new LuaCSFunction(WriteOctets));
            LuaAPI.lua_setfield(L, -2, "WriteOctets");

            LuaAPI.lua_pushvalue(L, -1);
            LuaAPI.lua_setglobal(L, "mtBinaryWriter");
            LuaAPI.lua_newtable(L);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_setfield(L, -2, "__index");
            LuaAPI.lua_setglobal(L, "mtpBinaryWriter");
            LuaAPI.lua_pop(L, 1);
        }
        /// <summary>
        /// Requires Register first. The three pushvalue(-4) calls pass T, M and C to createcstable,
        /// then C becomes M's metatable and M becomes the global BinaryWriter; the last pop removes
        /// T.
        /// </summary>
        public static void SetMtLink(System.IntPtr L)
        {
            LuaAPI.lua_getglobal(L, "mtBinaryWriter");
            LuaAPI.lua_newtable(L);
            LuaAPI.lua_pushstring(L, "BinaryWriter");
            LuaAPI.lua_setfield(L, -2, "name");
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
            LuaAPI.lua_setmetatable(L, -2);
            LuaAPI.lua_setglobal(L, "BinaryWriter");
            LuaAPI.lua_pop(L, 1);
        }


        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Create(System.IntPtr L)
        {
            // Starts from an empty, expandable MemoryStream, so the written data can grow as
            // needed.
            var ms = new MemoryStream();
            var binarywriter = new BinaryWriter(ms);
            LuaStatic.addGameObject2Lua(L, binarywriter, "BinaryWriter");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreateFromLuaString(System.IntPtr L)
        {
            // A MemoryStream over a given byte array has a fixed size. Writes start at position 0,
            // overwriting the string's bytes, and cannot extend past its length. The bytes are
            // logged in hyphenated hex, such as 01-0A-FF.
            var rs = LuaAPI.lua_tolstring(L, 1);
            UnityEngine.Debug.Log(BitConverter.ToString(rs));
            var ms = new MemoryStream(rs);
            var binarywriter = new BinaryWriter(ms);
            LuaStatic.addGameObject2Lua(L, binarywriter, "BinaryWriter");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ToOctets(System.IntPtr L)
        {
            IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
            BinaryWriter binaryReader = null;
            object tmpp = null;
            if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
            {
                binaryReader = (BinaryWriter)tmpp;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaAPI.lua_error(L);
                return 1;
            }
            // The base stream must be a MemoryStream. GetBuffer can be larger than the data, so
            // ms.Length, the furthest byte written, bounds the Octets: 5 bytes in a 256-byte
            // buffer give size 5.
            var ms = (MemoryStream)binaryReader.BaseStream;
            var buffList = new LANRAREL.Common.Octets(ms.GetBuffer(), 0, (int)ms.Length);
            LuaStatic.addGameObject2Lua(L, buffList, "Octets");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteBytes(System.IntPtr L)
        {
            IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
            BinaryWriter binaryReader = null;
            object tmpp = null;
            if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
            {
                binaryReader = (BinaryWriter)tmpp;
            }
            else
            {
                LuaStatic.traceback(L,"Lua traceback:");
                LuaAPI.lua_error(L);
                return 1;
            }
            int cnt;
            // lua_tolstring with an out length gives a native pointer and a byte count.
            // Marshal.Copy moves exactly cnt bytes into a managed array before the write, so zero
            // bytes inside the string are kept.
            IntPtr buf = LuaAPI.lua_tolstring(L, 2, out cnt);
            byte[] rs = new byte[cnt];
            Marshal.Copy(buf, rs, 0, cnt);
            binaryReader.Write(rs);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteUInt64(System.IntPtr L)
        {
            IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
            BinaryWriter binaryReader = null;
            object tmpp = null;
            if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
            {
                binaryReader = (BinaryWriter)tmpp;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaAPI.lua_error(L);
                return 1;
            }
            int cnt;
            // Argument 2 is a byte string that LuaUInt64.BytesToUInt64 turns into a ulong, written
            // as 8 little-endian bytes. This mirrors ReadUInt64, which produces such strings with
            // UInt64ToBytes.
            IntPtr buf = LuaAPI.lua_tolstring(L, 2, out cnt);
            byte[] rs = new byte[cnt];
            Marshal.Copy(buf, rs, 0, cnt);
            binaryReader.Write(LuaUInt64.BytesToUInt64(rs));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteInt64(System.IntPtr L)
        {
            // Shares WriteUInt64's path, so the same byte-string argument form is expected.
            return WriteUInt64(L);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteOctets(System.IntPtr L)
        {
            IntPtr ptr = LuaAPI.lua_touserdata(L, 1);
            BinaryWriter binaryReader = null;
            object tmpp = null;
            if (objs.TryGetValue(ptr.ToInt64(), out tmpp))
            {
                binaryReader = (BinaryWriter)tmpp;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaAPI.lua_error(L);
                return 1;
            }
            LANRAREL.Common.Octets octets = null;
            // Argument 2 must also be an Octets userdata found in objs. Only bytes 0..size()-1 of
            // its buffer are written.
            System.IntPtr ptr2 = LuaAPI.lua_touserdata(L, 2);
            object tmpp2 = null;
            if (objs.TryGetValue(ptr2.ToInt64(), out tmpp2))
            {
                octets = (LANRAREL.Common.Octets)tmpp2;
            }
            else
            {
                LuaStatic.traceback(L, "Lua traceback:");
                LuaAPI.lua_error(L);
                return 1;
            }

            binaryReader.Write(octets.buffer(), 0, octets.size());
            return 0;
        }
    }
}
