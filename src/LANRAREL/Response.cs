/*
 * Carries the client's answer to Challenge as one protocol. marshal writes identity, response,
 * userid, algo and device_info in that order, and unmarshal reads them back in the same order, so
 * the two must change together. Clone builds new Octets and OctetsStream objects from each field.
 */
using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Protocol 3, the client's answer to Challenge. Body: Octets identity, Octets response,
    /// int userid, byte algo, Octets device_info (a marshaled DeviceInfo).
    /// </summary>
    public class Response : Protocol
    {
        public const int PROTOCOL_TYPE = 3;

        public Octets identity = new Octets();
        public Octets response = new Octets();
        public int userid;
        public byte algo;
        /// <summary>
        /// Marshaled as one Octets value; unmarshal reads that Octets and wraps it in a new stream.
        /// </summary>
        public OctetsStream device_info = new OctetsStream();

        public Response()
            : base(PROTOCOL_TYPE, 8192, 1)
        {
        }

        public override object Clone()
        {
            Response p = new Response();
            p.identity = new Octets(identity);
            p.response = new Octets(response);
            p.userid = userid;
            p.algo = algo;
            p.device_info = new OctetsStream(device_info);
            return p;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(identity);
            os.marshal(response);
            os.marshal(userid);
            os.marshal(algo);
            os.marshal(device_info);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            identity = os.unmarshal_Octets();
            response = os.unmarshal_Octets();
            // The int and the byte sit directly after the two length-prefixed Octets, in marshal
            // order.
            userid = os.unmarshal_int();
            algo = os.unmarshal_byte();
            device_info = new OctetsStream(os.unmarshal_Octets());
            return os;
        }
    }
}
