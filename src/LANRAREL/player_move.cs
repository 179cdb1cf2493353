/*
 * Serializes a player movement command of type 1: position as three floats, then timestamp, flags,
 * direction, elapsed time, speed and a one-byte stamp, with face_dir appended only when flag bit
 * 0x800 is set.
 */
namespace LANRAREL
{
    using System.IO;
    using UnityEngine;

    public class player_move : Command
    {
        public const int COMMAND_TYPE = 1;
        public Vector3 pos;
        public int timestamp;
        public int flags;
        public ushort move_dir;
        public ushort use_time;
        public ushort speed;
        public byte move_stamp;
        public ushort face_dir;

        public player_move()
            : base(1)
        {
        }

        public override void marshal(BinaryWriter bw)
        {
            bw.Write(this.pos.x);
            bw.Write(this.pos.y);
            bw.Write(this.pos.z);
            bw.Write(this.timestamp);
            bw.Write(this.flags);
            bw.Write(this.move_dir);
            bw.Write(this.use_time);
            bw.Write(this.speed);
            bw.Write(this.move_stamp);
            // The fixed part is 12+4+4+2+2+2+1 = 27 bytes; bit 0x800 adds 2 more, so readers must
            // test the same bit.
            if ((this.flags & 0x800) != 0)
            {
                bw.Write(this.face_dir);
            }
        }
    }
}
