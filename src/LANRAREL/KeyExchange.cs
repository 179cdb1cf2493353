using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Protocol 2: the server sends a nonce; the client fills its own nonce and echoes it.
    /// </summary>
    public class KeyExchange : Protocol
    {
        public const int PROTOCOL_TYPE = 2;

        public Octets nonce = new Octets();

        public KeyExchange()
            : base(PROTOCOL_TYPE, 1024, 1)
        {
        }

        public override object Clone()
        {
            KeyExchange p = new KeyExchange();
            p.nonce = new Octets(nonce);
            return p;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            return os.marshal(nonce);
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            nonce = os.unmarshal_Octets();
            return os;
        }
    }
}
