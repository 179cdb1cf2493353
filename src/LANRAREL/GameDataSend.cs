namespace LANRAREL
{
    /// <summary>
    /// Protocol 34: game commands; data holds uint16 command type and the body, little-endian.
    /// </summary>
    public class GameDataSend : DataProtocol<GameDataSend>
    {
        public const int PROTOCOL_TYPE = 34;

        public GameDataSend()
            : base(PROTOCOL_TYPE, 65536, 1)
        {
        }
    }
}
