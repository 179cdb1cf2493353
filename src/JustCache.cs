/*
 * Pools reusable nodes. FetchOne takes the front node and calls Active on it, PutBack calls Clear
 * and appends the node, and an empty pool grows on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class JustCache<T> where T : IJustCacheNode, new() {
    private List<T> cache = new List<T>(); 
    private JustCache<T> inst = null;
    private int usedCount = 0;
    public JustCache(int initCacheCount)
    {
        AddCache(initCacheCount);
    }

    private void AddCache(int count)
    {
        for (int i = 0; i < count; i++)
            cache.Add(new T());
        usedCount += count;
    }

    private void GrowCache()
    {
        // usedCount counts every node ever created, so a pool that has made 500 nodes grows by
        // 250. Max gives 1 when that count is 0 or 1.
        AddCache(Math.Max(1, usedCount / 2));
    }
    
    public void PutBack(T t)
    {
        t.Clear();
        cache.Add(t);
    }

    public T FetchOne()
    {
        if (cache.Count == 0)
        {
            GrowCache();
        }

        T node = cache[0];
        cache.RemoveAt(0);
        node.Active();
        return node;
    }
}
