using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Protocol 7101, the dir server's answer. Three zlib blobs, each followed by its size after
    /// inflating. Body: Octets serverList, int serverListLength, Octets version, int versionLength,
    /// Octets versionList, int versionListLength.
    /// </summary>
    public class DirInfo : Protocol
    {
        /// <summary>
        /// Listed in Protocol's registry, so received frames of this type become DirInfo instead of
        /// CommonData.
        /// </summary>
        public const int PROTOCOL_TYPE = 7101;

        public Octets serverList = new Octets();
        public int serverListLength;
        public Octets version = new Octets();
        public int versionLength;
        public Octets versionList = new Octets();
        public int versionListLength;

        /// <summary>
        /// 4 * 1024 * 1024 is 4194304, far above the 65536 of GameDataSend and MarshalData; this
        /// body holds three compressed blobs.
        /// </summary>
        public DirInfo()
            : base(PROTOCOL_TYPE, 4 * 1024 * 1024, 1)
        {
        }

        public override object Clone()
        {
            DirInfo p = new DirInfo();
            p.serverList = new Octets(serverList);
            p.serverListLength = serverListLength;
            p.version = new Octets(version);
            p.versionLength = versionLength;
            p.versionList = new Octets(versionList);
            p.versionListLength = versionListLength;
            return p;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(serverList);
            os.marshal(serverListLength);
            os.marshal(version);
            os.marshal(versionLength);
            os.marshal(versionList);
            os.marshal(versionListLength);
            return os;
        }

        /// <summary>
        /// Same order as marshal; each int is the inflated size of the Octets read just before it,
        /// not that Octets' own length.
        /// </summary>
        public override OctetsStream unmarshal(OctetsStream os)
        {
            serverList = os.unmarshal_Octets();
            serverListLength = os.unmarshal_int();
            version = os.unmarshal_Octets();
            versionLength = os.unmarshal_int();
            versionList = os.unmarshal_Octets();
            versionListLength = os.unmarshal_int();
            return os;
        }
    }
}
