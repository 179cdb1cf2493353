using System;
using System.Collections.Generic;
using LANRAREL.Common;

namespace LANRAREL.IO
{
    /// <summary>
    /// Base of every protocol. On the wire a protocol is a frame: compact uint type, then the
    /// marshaled body as Octets (compact uint length, bytes); see OctetsStream for the encodings.
    /// A received frame becomes the registered class of its type (DirInfo for 7101) or else a
    /// CommonData holding the body.
    /// </summary>
    public abstract class Protocol : Marshal
    {
        protected int type;
        protected int sizePolicy;
        protected int prior;

        public SyncInfo Syncinfo;

        protected Protocol(int type, int sizePolicy, int prior)
        {
            this.type = type;
            this.sizePolicy = sizePolicy;
            this.prior = prior;
        }

        public int getProtocolType()
        {
            return type;
        }

        public abstract object Clone();

        public virtual OctetsStream marshal(OctetsStream os)
        {
            return os;
        }

        public virtual OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }

        /// <summary>
        /// Opens a connection to manager.HostName:manager.Port on its own thread; the manager is
        /// told through OnAddSession / OnAbortSession, then OnRecvProtocol / OnDelSession.
        /// </summary>
        public static Session Client(LANRAREL.NetClient manager)
        {
            Session session = new Session(manager);
            session.Start();
            return session;
        }

        /// <summary>
        /// Decodes the single frame held in data (as carried by MarshalData); null if it is
        /// incomplete.
        /// </summary>
        public static Protocol DecodeMarshal(Octets data)
        {
            OctetsStream os = new OctetsStream(data);
            return Decode(os);
        }

        public void Encode(OctetsStream os)
        {
            OctetsStream body = new OctetsStream();
            marshal(body);
            os.compact_uint32((uint)type);
            os.marshal(body);
        }

        /// <summary>
        /// Reads one frame from the position of os. Returns null and leaves the position where it
        /// was when the frame is not complete yet.
        /// </summary>
        public static Protocol Decode(OctetsStream os)
        {
            int start = os.position;
            int ptype;
            Octets body;
            try
            {
                ptype = (int)os.uncompact_uint32();
                body = os.unmarshal_Octets();
            }
            catch (System.IO.EndOfStreamException)
            {
                os.position = start;
                return null;
            }

            OctetsStream bodyStream = new OctetsStream(body);
            Func<Protocol> factory;
            if (s_registry.TryGetValue(ptype, out factory))
            {
                Protocol p = factory();
                p.unmarshal(bodyStream);
                return p;
            }
            return new LANRAREL.CommonData(ptype, bodyStream);
        }

        private static readonly Dictionary<int, Func<Protocol>> s_registry = new Dictionary<int, Func<Protocol>>
        {
            { LANRAREL.DirInfo.PROTOCOL_TYPE, () => new LANRAREL.DirInfo() },
        };
    }
}
