/// <summary>
/// Contract for cache nodes that can be cleared and activated again.
/// </summary>
public interface IJustCacheNode
{
	void Clear();

	void Active();
}
