using System;
using System.IO;

namespace LANRAREL.Common
{
    /// <summary>
    /// Octets with a read position. marshal appends, unmarshal_* reads from the position.
    /// Wire format: integers big-endian; lengths and counts as a compact uint of 1, 2, 4 or 5 bytes
    /// (below 0x80: 1 byte; below 0x4000: 2 bytes with top bits 10; below 0x20000000: 4 bytes with
    /// top bits 110; else 0xE0 and 4 bytes); Octets as compact length then the bytes.
    /// A read past the end throws EndOfStreamException.
    /// </summary>
    public class OctetsStream : Octets
    {
        private int m_pos;

        public OctetsStream()
        {
        }

        public OctetsStream(Octets data)
            : base(data)
        {
        }

        public int position
        {
            get { return m_pos; }
            set { m_pos = value; }
        }

        public int remain()
        {
            return m_count - m_pos;
        }

        private void append(byte b)
        {
            reserve(m_count + 1);
            m_buffer[m_count++] = b;
        }

        private void need(int len)
        {
            if (len < 0 || m_pos + len > m_count)
            {
                throw new EndOfStreamException("OctetsStream: read past the end");
            }
        }

        public OctetsStream marshal(byte x)
        {
            append(x);
            return this;
        }

        public OctetsStream marshal(short x)
        {
            append((byte)(x >> 8));
            append((byte)x);
            return this;
        }

        public OctetsStream marshal(int x)
        {
            append((byte)(x >> 24));
            append((byte)(x >> 16));
            append((byte)(x >> 8));
            append((byte)x);
            return this;
        }

        public OctetsStream marshal(uint x)
        {
            return marshal((int)x);
        }

        public OctetsStream marshal(long x)
        {
            marshal((int)(x >> 32));
            return marshal((int)x);
        }

        public OctetsStream marshal(Octets o)
        {
            compact_uint32((uint)o.size());
            insert(m_count, o.buffer(), 0, o.size());
            return this;
        }

        public OctetsStream marshal(Marshal m)
        {
            return m.marshal(this);
        }

        public OctetsStream compact_uint32(uint x)
        {
            if (x < 0x80)
            {
                return marshal((byte)x);
            }
            if (x < 0x4000)
            {
                return marshal((short)(x | 0x8000));
            }
            if (x < 0x20000000)
            {
                return marshal((int)(x | 0xC0000000));
            }
            marshal((byte)0xE0);
            return marshal(x);
        }

        public byte unmarshal_byte()
        {
            need(1);
            return m_buffer[m_pos++];
        }

        public short unmarshal_short()
        {
            need(2);
            short x = (short)((m_buffer[m_pos] << 8) | m_buffer[m_pos + 1]);
            m_pos += 2;
            return x;
        }

        public int unmarshal_int()
        {
            need(4);
            int x = (m_buffer[m_pos] << 24) | (m_buffer[m_pos + 1] << 16) | (m_buffer[m_pos + 2] << 8) | m_buffer[m_pos + 3];
            m_pos += 4;
            return x;
        }

        public uint unmarshal_uint()
        {
            return (uint)unmarshal_int();
        }

        public long unmarshal_long()
        {
            long high = (uint)unmarshal_int();
            long low = (uint)unmarshal_int();
            return (high << 32) | low;
        }

        public uint uncompact_uint32()
        {
            need(1);
            int b = m_buffer[m_pos];
            switch (b & 0xE0)
            {
                case 0xE0:
                    unmarshal_byte();
                    return unmarshal_uint();
                case 0xC0:
                    return unmarshal_uint() & 0x1FFFFFFF;
                case 0xA0:
                case 0x80:
                    return (uint)(unmarshal_short() & 0x3FFF);
                default:
                    return unmarshal_byte();
            }
        }

        public Octets unmarshal_Octets()
        {
            int len = (int)uncompact_uint32();
            need(len);
            Octets o = new Octets(m_buffer, m_pos, len);
            m_pos += len;
            return o;
        }

        public OctetsStream unmarshal(Marshal m)
        {
            return m.unmarshal(this);
        }
    }
}
