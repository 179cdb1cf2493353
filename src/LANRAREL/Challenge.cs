using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Protocol 1, first message of the server. Body: int version, Octets res_version, byte algo,
    /// compact count of resource versions, then (int key, int value) pairs.
    /// </summary>
    public class Challenge : Protocol
    {
        public const int PROTOCOL_TYPE = 1;

        public int version;
        public Octets res_version = new Octets();
        public byte algo;
        public Dictionary<int, int> resource_versions = new Dictionary<int, int>();

        public Challenge()
            : base(PROTOCOL_TYPE, 4096, 1)
        {
        }

        public override object Clone()
        {
            Challenge p = new Challenge();
            p.version = version;
            p.res_version = new Octets(res_version);
            p.algo = algo;
            p.resource_versions = new Dictionary<int, int>(resource_versions);
            return p;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(version);
            os.marshal(res_version);
            os.marshal(algo);
            os.compact_uint32((uint)resource_versions.Count);
            foreach (KeyValuePair<int, int> kv in resource_versions)
            {
                os.marshal(kv.Key);
                os.marshal(kv.Value);
            }
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            version = os.unmarshal_int();
            res_version = os.unmarshal_Octets();
            algo = os.unmarshal_byte();
            resource_versions = new Dictionary<int, int>();
            uint count = os.uncompact_uint32();
            for (uint i = 0; i < count; i++)
            {
                int key = os.unmarshal_int();
                resource_versions[key] = os.unmarshal_int();
            }
            return os;
        }
    }
}
