// Stand-in for the HTMLEngine rich-text library: its HTMLEngine.Common namespace, which the game's
// code imports (ECChatUtility.cs) but takes no names from.
namespace HTMLEngine.Common
{
    internal static class HtCommon
    {
    }
}
