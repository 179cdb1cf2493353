using System;
using System.Text;

namespace LANRAREL.Common
{
    /// <summary>
    /// A growable byte buffer: the first size() bytes of buffer() are the content, the rest is spare
    /// capacity. Strings made with the string constructor are UTF-8.
    /// </summary>
    public class Octets
    {
        protected byte[] m_buffer;
        protected int m_count;

        private static readonly byte[] s_empty = new byte[0];

        public Octets()
        {
            m_buffer = s_empty;
            m_count = 0;
        }

        public Octets(byte[] bytes)
            : this(bytes, 0, bytes == null ? 0 : bytes.Length)
        {
        }

        public Octets(byte[] bytes, int pos, int size)
        {
            m_buffer = new byte[size];
            if (size > 0)
            {
                Buffer.BlockCopy(bytes, pos, m_buffer, 0, size);
            }
            m_count = size;
        }

        public Octets(string str)
            : this(str == null ? null : Encoding.UTF8.GetBytes(str))
        {
        }

        public Octets(Octets other)
            : this(other.m_buffer, 0, other.m_count)
        {
        }

        public int size()
        {
            return m_count;
        }

        /// <summary>
        /// The backing array; it may be longer than size().
        /// </summary>
        public byte[] buffer()
        {
            return m_buffer;
        }

        /// <summary>
        /// A copy of exactly size() bytes.
        /// </summary>
        public byte[] array()
        {
            return getBytes();
        }

        public byte[] getBytes()
        {
            byte[] result = new byte[m_count];
            Buffer.BlockCopy(m_buffer, 0, result, 0, m_count);
            return result;
        }

        protected void reserve(int capacity)
        {
            if (capacity <= m_buffer.Length)
            {
                return;
            }
            int newCapacity = Math.Max(capacity, Math.Max(16, m_buffer.Length * 2));
            byte[] newBuffer = new byte[newCapacity];
            Buffer.BlockCopy(m_buffer, 0, newBuffer, 0, m_count);
            m_buffer = newBuffer;
        }

        /// <summary>
        /// Sets the size; new bytes are zero.
        /// </summary>
        public Octets resize(int size)
        {
            reserve(size);
            if (size > m_count)
            {
                Array.Clear(m_buffer, m_count, size - m_count);
            }
            m_count = size;
            return this;
        }

        public Octets replace(byte[] bytes)
        {
            int len = bytes == null ? 0 : bytes.Length;
            m_count = 0;
            reserve(len);
            if (len > 0)
            {
                Buffer.BlockCopy(bytes, 0, m_buffer, 0, len);
            }
            m_count = len;
            return this;
        }

        protected Octets insert(int pos, byte[] bytes, int offset, int len)
        {
            reserve(m_count + len);
            Buffer.BlockCopy(m_buffer, pos, m_buffer, pos + len, m_count - pos);
            Buffer.BlockCopy(bytes, offset, m_buffer, pos, len);
            m_count += len;
            return this;
        }

        public Octets insert(int pos, Octets data)
        {
            return insert(pos, data.m_buffer, 0, data.m_count);
        }

        public byte getByte(int pos)
        {
            return m_buffer[pos];
        }

        public void setByte(int pos, byte value)
        {
            m_buffer[pos] = value;
        }

        public string getStringUnicode()
        {
            return Encoding.Unicode.GetString(m_buffer, 0, m_count);
        }

        public void setStringUnicode(string str)
        {
            replace(Encoding.Unicode.GetBytes(str ?? string.Empty));
        }

        public string getStringUTF8()
        {
            return Encoding.UTF8.GetString(m_buffer, 0, m_count);
        }

        private static Encoding s_page936;

        public string getStringUnicodeFromPage936()
        {
            if (s_page936 == null)
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                s_page936 = Encoding.GetEncoding(936);
            }
            return s_page936.GetString(m_buffer, 0, m_count);
        }
    }
}
