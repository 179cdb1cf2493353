/*
 * Holds one static factory, CreateS2CCommand, which returns null for every type value passed in.
 */
namespace LANRAREL
{
    public class CommandList
    {
        public CommandList()
        { }
        public static Command CreateS2CCommand(int type)
        {
            return null;
        }
    }
}
