// Stand-in for the HTMLEngine rich-text library: the markup reader handed to ReaderDelegate.
namespace HTMLEngine.Core
{
    internal class Reader
    {
    }
}
