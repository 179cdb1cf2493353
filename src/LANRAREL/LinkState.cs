/*
 * Three link conditions numbered 0 to 2.
 */
namespace LANRAREL
{
    public enum LinkState
    {
        NoBroken = 0,
        Broken = 1,
        ActiveDisconnect = 2,
    }
}
