// Stand-in for the HTMLEngine rich-text library: base of the engine's pooled objects.
namespace HTMLEngine
{
    public abstract class PoolableObject
    {
    }
}
