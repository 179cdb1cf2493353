using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// A protocol of any type kept as its raw body; Lua reads the body through GetData.
    /// </summary>
    public class CommonData : Protocol
    {
        private OctetsStream m_data;

        public CommonData(int type, OctetsStream data)
            : base(type, 0, 1)
        {
            m_data = data ?? new OctetsStream();
        }

        public OctetsStream GetData()
        {
            return m_data;
        }

        public override object Clone()
        {
            return new CommonData(type, new OctetsStream(m_data));
        }

        /// <summary>
        /// Writes the body bytes as they are (the frame already carries their length).
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.insert(os.size(), m_data);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            m_data = new OctetsStream(new Octets(os.buffer(), os.position, os.remain()));
            os.position = os.size();
            return os;
        }
    }
}
