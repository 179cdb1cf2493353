using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Base of the protocols whose body is a single Octets, data (GameDataSend, MarshalData).
    /// </summary>
    public abstract class DataProtocol<T> : Protocol where T : DataProtocol<T>, new()
    {
        /// <summary>
        /// Starts empty, so a protocol marshals even before data is set.
        /// </summary>
        public Octets data = new Octets();

        protected DataProtocol(int type, int sizePolicy, int prior)
            : base(type, sizePolicy, prior)
        {
        }

        public override object Clone()
        {
            // T names the concrete class, so one Clone serves every subclass and returns its own
            // type; this is why T needs new().
            T p = new T();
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
