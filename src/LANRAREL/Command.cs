using System.IO;

namespace LANRAREL
{
    /// <summary>
    /// A game command carried inside GameDataSend: GameClient writes the uint16 type, then marshal
    /// writes the body (little-endian, BinaryWriter).
    /// </summary>
    public abstract class Command
    {
        private readonly int m_type;

        public int ReceivedSize { get; set; }

        protected Command(int type)
        {
            m_type = type;
        }

        public int getCommandType()
        {
            return m_type;
        }

        public virtual void marshal(BinaryWriter bw)
        {
        }

        public virtual void unmarshal(BinaryReader br)
        {
        }
    }
}
