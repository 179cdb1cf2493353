using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Protocol 56: one more protocol frame wrapped in an Octets (see Protocol.DecodeMarshal).
    /// </summary>
    public class MarshalData : Protocol
    {
        public const int PROTOCOL_TYPE = 56;

        public Octets data = new Octets();

        public MarshalData()
            : base(PROTOCOL_TYPE, 65536, 1)
        {
        }

        public override object Clone()
        {
            MarshalData p = new MarshalData();
            p.data = new Octets(data);
            return p;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            return os.marshal(data);
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            data = os.unmarshal_Octets();
            return os;
        }
    }
}
