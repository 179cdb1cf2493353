// Stand-in for the PegNet library: Substring, a captured slice of the subject string.
namespace PegNet
{
    public struct Substring
    {
        private readonly string m_source;
        private readonly int m_start;
        private readonly int m_length;

        public Substring(string source, int start, int length)
        {
            m_source = source;
            m_start = start;
            m_length = length;
        }

        public int Length
        {
            get { return m_length; }
        }

        public string Value
        {
            get { return m_source == null ? string.Empty : m_source.Substring(m_start, m_length); }
        }

        /// <summary>
        /// null for a capture that never happened (a default Substring).
        /// </summary>
        public string NullableValue
        {
            get { return m_source == null ? null : Value; }
        }

        internal string Source
        {
            get { return m_source; }
        }

        internal int Start
        {
            get { return m_start; }
        }

        internal int End
        {
            get { return m_start + m_length; }
        }

        public char At(int index)
        {
            return m_source[m_start + index];
        }
    }
}
