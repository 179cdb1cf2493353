namespace LANRAREL
{
    /// <summary>
    /// Protocol 56: one more protocol frame wrapped in an Octets (see Protocol.DecodeMarshal).
    /// </summary>
    public class MarshalData : DataProtocol<MarshalData>
    {
        public const int PROTOCOL_TYPE = 56;

        public MarshalData()
            : base(PROTOCOL_TYPE, 65536, 1)
        {
        }
    }
}
