/*
 * Describes a request message that holds a role ID and a local ID, serialised as a long followed
 * by a uint.
 */
using LANRAREL.Common;
using LANRAREL.IO;
namespace LANRAREL
{
    public class GetClientData : Protocol
    {

        public const int PROTOCOL_TYPE = 162;


        public long roleid;
        public uint localsid;

        public GetClientData() : base(PROTOCOL_TYPE, 32, 1)
        {

            roleid = 0;
            localsid = 0;
        }

        public override object Clone()
        {

            GetClientData s = new GetClientData();
            s.roleid = this.roleid;
            s.localsid = this.localsid;
            return s;
        }

        /// <summary>
        /// unmarshal must read the fields in this same order, roleid first and then localsid.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(localsid);
            return os;
        }
        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            localsid = os.unmarshal_uint();
            return os;
        }
    }
}
