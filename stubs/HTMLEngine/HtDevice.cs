// Stand-in for the HTMLEngine rich-text library: base of the drawing device (NGUIDevice is one).
namespace HTMLEngine
{
    public abstract class HtDevice
    {
    }
}
