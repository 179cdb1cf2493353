using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Protocol 34: game commands; data holds uint16 command type and the body, little-endian.
    /// </summary>
    public class GameDataSend : Protocol
    {
        public const int PROTOCOL_TYPE = 34;

        public Octets data = new Octets();

        public GameDataSend()
            : base(PROTOCOL_TYPE, 65536, 1)
        {
        }

        public override object Clone()
        {
            GameDataSend p = new GameDataSend();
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
