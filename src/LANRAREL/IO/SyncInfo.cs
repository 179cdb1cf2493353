/*
 * Holds a receive time as a double and two 16-bit unsigned counters.
 */
namespace LANRAREL.IO
{
	public struct SyncInfo
	{
		public double RecvTime;
		public ushort Times;
		public ushort UserData;
	}
}
