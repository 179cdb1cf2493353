/*
 * Pools finished behaviors in one LIFO list per slot, where the slot is the BehaviorType value
 * cast to int. Create methods try GetBehavior first and construct a new instance only when the
 * slot is empty.
 */
using System.Collections.Generic;

public class ECBehaviorCache
{
    /// <summary>
    /// Capacity per slot index: slot 0 keeps up to 100, slots 1 and 2 up to 2, and the rest 0, so
    /// behaviors of those types are never kept.
    /// </summary>
    static int[] MaxCacheNum = new int[] { 100, 2, 2, 0, 0, 0, 0, 0, 0, 0};

    public static ECBehaviorCache Instance = new ECBehaviorCache();
    private LinkedList<ECBehavior>[] m_cache = new LinkedList<ECBehavior>[10];
    private ECBehaviorCache()
    {
        if (MaxCacheNum.Length != 10)
        {
            throw (new System.Exception("MaxCacheNum"));
        }
        for (int i = 0; i < 10; i++)
        {
            m_cache[i] = new LinkedList<ECBehavior>();
        }
    }

    public ECBehavior GetBehavior(BehaviorType tp)
    {
        // The type's int value must be 0 to 9, or the array index throws.
        LinkedList<ECBehavior> queue = m_cache[(int)tp];
        if (queue.Count != 0)
        {
            ECBehavior ret = queue.Last.Value;
            queue.RemoveLast();
            return ret;
        }
        return null;
    }
    /// <summary>
    /// Detaches the behavior from its object and marks it valid again before pooling. If the slot
    /// is already full, the behavior is simply not kept.
    /// </summary>
    public void CacheBehavior(ECBehavior beh)
    {
        beh.ECObj = null;
        beh.IsValid = true;
        LinkedList<ECBehavior> queue = m_cache[(int)beh.Type];
        if (queue.Count < MaxCacheNum[(int)beh.Type])
        {
            queue.AddLast(beh);
        }
    }
    public void Clear()
    {
        for (int i = 0; i < 10; i++)
        {
            m_cache[i].Clear();
        }
    }
}
