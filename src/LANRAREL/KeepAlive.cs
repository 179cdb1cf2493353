using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Protocol 90: empty body; the server answers with the same protocol.
    /// </summary>
    public class KeepAlive : Protocol
    {
        public const int PROTOCOL_TYPE = 90;

        /// <summary>
        /// Realtime (seconds) of the last keep-alive sent.
        /// </summary>
        public static float Lastsend;

        public KeepAlive()
            : base(PROTOCOL_TYPE, 16, 1)
        {
        }

        public override object Clone()
        {
            return new KeepAlive();
        }
    }
}
