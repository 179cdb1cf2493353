using System;

namespace LuaInterface
{
    /// <summary>
    /// 64-bit unsigned values travel to and from Lua as 8-byte strings (little-endian), because a Lua
    /// number cannot hold them exactly.
    /// </summary>
    public static class LuaUInt64
    {
        public static byte[] UInt64ToBytes(ulong v)
        {
            byte[] b = new byte[8];
            for (int i = 0; i < 8; i++)
                b[i] = (byte)(v >> (8 * i));
            return b;
        }

        /// <summary>
        /// Reads up to 8 bytes, low byte first; missing bytes count as zero.
        /// </summary>
        public static ulong BytesToUInt64(byte[] bytes)
        {
            ulong v = 0;
            if (bytes == null)
                return v;
            int n = Math.Min(bytes.Length, 8);
            for (int i = 0; i < n; i++)
                v |= (ulong)bytes[i] << (8 * i);
            return v;
        }
    }
}
