// Stand-in for the HTMLEngine rich-text library: the logger base that the game's code derives from.
namespace HTMLEngine
{
    public abstract class HtLogger
    {
        public abstract void Log(HtLogLevel level, string message);
    }
}
