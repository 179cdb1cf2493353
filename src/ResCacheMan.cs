/*
 * Caches spare resource instances by path. Each path maps to a list of entries in the order they
 * were added, each holding the instance, its source asset and the Time.time it was cached.
 * AddResCache appends an entry and parents GameObjects under the inactive root built by Init,
 * FindResCache takes out the oldest entry, and UpdateResCache expires old entries. cur_cahce_count
 * follows the entries across all lists, and an emptied list is removed from the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResCacheMan {
    private static ResCacheMan m_instance = null;
    private Transform res_cache_root;

    private int cur_cahce_count = 0;
    private Dictionary<string, LinkedList<entry> > res_cache_tab = new Dictionary<string, LinkedList<entry> >();

    public struct entry
    {
        public Object res;
        public Object asset;
        public float stamp;
    }

    /// <summary>
    /// Soft cap. Reaching it makes AddResCache drop the oldest entry of the same path, but a path
    /// with no list yet is still added and pushes the count past the cap.
    /// </summary>
    public int max_cache_count = 30;
    public float max_cache_time = 10.0f;

    public int CurCacheCount { get { return cur_cahce_count; } }

    public static ResCacheMan Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new ResCacheMan();
            return m_instance;
        }
    }

    public void Init() {
        GameObject root = new GameObject("ResCacheRoot");
        root.SetActive(false);
        res_cache_root = root.transform;
    }

    public bool IsContainRes(string respath) {
        return res_cache_tab.ContainsKey(respath);
    }

    public int CacheCount { get { return cur_cahce_count; } }

    /// <summary>
    /// Removes and returns the oldest entry for the path. Emptied lists are always removed from the
    /// table, so First exists here. On a miss, ent is a default entry with null objects.
    /// </summary>
    public bool FindResCache(string respath, out entry ent) {
        LinkedList<entry> inst_list;
        if (res_cache_tab.TryGetValue(respath, out inst_list)) {
            ent = inst_list.First.Value;
            inst_list.RemoveFirst();
            if (inst_list.Count == 0) {
                res_cache_tab.Remove(respath);
            }
            cur_cahce_count --;
            return true;
        }
        ent = new entry();
        return false;
    }

    public void AddResCache(string respath, Object res, Object asset) {
        GameObject obj = res as GameObject;

        LinkedList<entry> inst_list;
        if (!res_cache_tab.TryGetValue(respath, out inst_list)) {
            inst_list = new LinkedList<entry>();
            res_cache_tab[respath] = inst_list;
            cur_cahce_count ++;
        } else if (cur_cahce_count >= max_cache_count) {
            LinkedListNode<entry> node = inst_list.First;
            entry ent = node.Value;
            GameObject go = ent.res as GameObject;
            inst_list.RemoveFirst();
            if (go != null) {
                Object.Destroy(go);
            }
        } else {
            cur_cahce_count ++;
        }

        if (obj != null) {
            // Under the inactive root, the instance is inactive in the hierarchy while it waits in
            // the cache.
            obj.transform.parent = res_cache_root;
        }
        entry new_ent = new entry();
        new_ent.res = res;
        new_ent.asset = asset;
        new_ent.stamp = Time.time;
        inst_list.AddLast(new_ent);
    }

    public void RemoveAll() {
        foreach (KeyValuePair<string, LinkedList<entry> > kv in res_cache_tab) {
            LinkedList<entry> inst_list = kv.Value;
            foreach (var item in inst_list) {
                GameObject go = item.res as GameObject;
                if (go != null) {
                    Object.Destroy(go);
                }
            }
        }
        res_cache_tab.Clear();
        cur_cahce_count = 0;
    }

    List<string> temp_list = new List<string>();
    /// <summary>
    /// count limits how many GameObjects are destroyed per call, and 0 or less means no limit.
    /// Expired entries that are not GameObjects are removed without counting toward it. Example:
    /// with count 2 and three expired GameObjects, two are destroyed and the third waits for a
    /// later call.
    /// </summary>
    public int UpdateResCache(int count) {
        float cur_time = Time.time;

        temp_list.Clear();

        int del_count = 0;
        bool done = false;
        foreach (KeyValuePair<string, LinkedList<entry> > kv in res_cache_tab) {
            LinkedList<entry> inst_list = kv.Value;
            LinkedListNode<entry> node = inst_list.First;
            while (node != null) {
                LinkedListNode<entry> next_node = node.Next;
                entry ent = node.Value;
                // With max_cache_time 10, an entry cached at 5.0 expires once Time.time passes
                // 15.0.
                if (cur_time > ent.stamp + max_cache_time) {
                    inst_list.Remove(node);
                    cur_cahce_count --;

                    GameObject obj = ent.res as GameObject;
                    if (obj != null) {
                        Object.Destroy(obj);
                        del_count ++;

                        if (count > 0 && del_count >= count) {
                            done = true;
                            break;
                        }
                    }
                }
                node = next_node;
            }
            if (inst_list.Count == 0) {
                temp_list.Add(kv.Key);
            }

            if (done) {
                break;
            }
        }
        // Emptied keys are removed after the loop because the dictionary cannot change while it is
        // being enumerated.
        foreach (string key in temp_list) {
            res_cache_tab.Remove(key);
        }
        return del_count;
    }
}
