/*
 * Pools visual effects by prefab name. RequestFx limits how many non-stable FxOne slots may play
 * at once, using priority to decide which one gives way. It then finds or creates one FxCache per
 * prefab name and hands out a pooled FxOne that the cache wires with play/stop and end handlers.
 * Each FxCache loads its prefab asynchronously. Plays requested during the load are queued and
 * then replayed or stopped when the load returns. On play, the cache reuses a parked instance or
 * instantiates a new one under the FxOne, and on stop it takes the instance back. Every 60 frames,
 * Update destroys at most one idle cache and trims the pool of unused FxOne objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class FxCache : MonoBehaviour
{
    /// <summary>
    /// Prefab name this cache loads; Touch copies it into each FxOne's ResName.
    /// </summary>
    public string m_name;
    /// <summary>
    /// Touch increments this and OnFxLifeEndHandler decrements it; FxCacheMan.Update only destroys
    /// a cache while it is zero.
    /// </summary>
    public int m_usedCount;
    [System.NonSerialized]
    public float lastReleaseTime;
    /// <summary>
    /// Default duration taken from the prefab's FxDuration after the load; -1 means the effect has
    /// no timed end unless the FxOne supplies one.
    /// </summary>
    public float mDuration = -1;

    private GameObject m_asset;
    private bool m_destroy;
    /// <summary>
    /// Lets Touch and OnPlay tell "still loading" (true) apart from "load finished but no asset"
    /// (false with m_asset null).
    /// </summary>
    private bool m_loading = true;
    /// <summary>
    /// FxOne slots played while loading; OnStop removes a slot stopped early, and the load callback
    /// replays or stops whatever remains.
    /// </summary>
    private List<FxOne> m_deferGetFx = new List<FxOne>();
    private Transform mTrans;

    public void SetDestroy()
    {
        // The loop works on a copy because Stop runs OnStop and OnFxLifeEndHandler, which both
        // remove the slot from m_deferGetFx; iterating the original list would throw.
        List<FxOne> list = new List<FxOne>();
        list.AddRange(m_deferGetFx);

        foreach (FxOne fxone in list)
        {
            fxone.Stop();
        }
        m_deferGetFx.Clear();
        m_destroy = true;
    }
    void Awake()
    {
        mTrans = transform;
    }
    void OnDestroy()
    {
        m_destroy = true;
    }
    /// <summary>
    /// The callback may run later, and until it does m_loading stays true so OnPlay only queues.
    /// Playing slots are started at completion only if their lifetime has not already run out.
    /// </summary>
    public void InitWithPrefab(string name)
    {
        m_name = name;

        System.Action<UnityEngine.Object> cb = asset =>
        {
            m_asset = asset as GameObject;
            m_loading = false;

            // Copied for the same reason as in SetDestroy: stopping a slot removes it from
            // m_deferGetFx.
            List<FxOne> listTemp = new List<FxOne>();
            listTemp.AddRange(m_deferGetFx);
            // If the load failed or the cache was destroyed, every queued slot is stopped; with
            // m_loading false and m_asset null, Touch then rejects later requests for this name.
            if (asset == null || m_destroy)
            {
                foreach (FxOne fxone in listTemp)
                {
                    fxone.Stop();
                }
                m_deferGetFx.Clear();
                return;
            }

            // Sets the cache-wide duration that OnPlay and the check below use for slots played
            // with a negative duration.
            FxDuration comp = m_asset.GetComponent<FxDuration>();
            if (comp != null)
            {
                mDuration = comp.duration;
            }

            foreach (FxOne fxone in listTemp)
            {
                if (fxone.IsPlaying())
                {
                    // check life
                    float duration = fxone.mDuration >= 0 ? fxone.mDuration : mDuration;
                    // Example: a slot played at time 2 with mDuration -1, whose prefab duration is
                    // 3, gets endTime 5. A load finishing at 4 plays it with 1 second left; a load
                    // finishing at 6 stops it.
                    float endTime = fxone.GetStartTime() + duration;
                    if (duration < 0 || endTime > Time.time)
                    {
                        // PlayDo raises PLAY again, which now reaches OnPlay with m_loading false
                        // and attaches a real instance.
                        fxone.PlayDo();
                        if (fxone.mFx != null && FxCacheMan.Instance.RenderHide)
                        {
                            LuaInterface.LuaStatic.RenderHide(fxone.mFx, true);
                        }
                        // SetInvoke does nothing if LifeEnd is already scheduled, for example from
                        // an explicit duration passed to Play2.
                        if (duration > 0)
                        {
                            fxone.SetInvoke(endTime - Time.time);
                        }
                    }
                    else
                    {
                        fxone.Stop();
                    }
                }
                else
                {
                    // A queued slot that is no longer playing is stopped as well, so its end
                    // handler still runs.
                    fxone.Stop();
                }
            }
            m_deferGetFx.Clear();

        };
        AssetUtility.ResourceManager.AsyncLoadResourceAndCleanUp(
           name,
           false,
           false,
           cb,
           1);

    }

    /// <summary>
    /// FxOne calls this with isDestroy false from LifeEnd (non-stable slots only) and true from
    /// OnDestroy. A destroyed object is only dropped from the active list instead of being pooled.
    /// </summary>
    private void OnFxLifeEndHandler(FxOne fxone,bool isDestroy)
    {
        m_usedCount--;
        fxone.SetEndHandler(null);
        fxone.SetPlayOrStopHandler(null);
        lastReleaseTime = Time.time;
        m_deferGetFx.Remove(fxone);
        if (!isDestroy)
        {
            FxCacheMan.Instance.GiveBack(fxone);
        }
        else
        {
            FxCacheMan.Instance.RemoveFx(fxone);
        }
    }
    /// <summary>
    /// Handlers are cleared first so that a pooled slot last owned by another cache is not left
    /// wired to it. The call fails only when the load has finished without an asset; a load still
    /// in progress counts as success.
    /// </summary>
    public bool Touch(FxOne fxone)
    {
        fxone.ResName = m_name;
        fxone.SetEndHandler(null);
        fxone.SetPlayOrStopHandler(null);
        if (!m_loading && m_asset == null)
        {
            return false;
        }
        m_usedCount++;
        fxone.SetEndHandler(new ECGFXEventHandler(OnFxLifeEndHandler));
        fxone.SetPlayOrStopHandler(new ECGFXPlayOrStopEventHandler(FxEventHandler));

        return true;
    }

    void FxEventHandler(FxOne fxone, FXEVENT_ENUM fxevent)
    {
        if (fxevent == FXEVENT_ENUM.PLAY)
            OnPlay(fxone);
        else if (fxevent == FXEVENT_ENUM.STOP)
        {
            OnStop(fxone);
        }
    }
    void OnPlay(FxOne fxone)
    {
        if (m_loading)
        {
            m_deferGetFx.Add(fxone);
        }
        else
        {
            GameObject fx = null;
            // Children of this cache are instances that OnStop parked inactive; active instances
            // are parented under their FxOne, so the first child is free to reuse.
            if (mTrans.childCount > 0)
            {
                fx = mTrans.GetChild(0).gameObject;
                fx.SetActive(true);
            }
            else
            {
                fx = Instantiate(m_asset) as GameObject;
            }
            fx.transform.parent = fxone.transform;
            fx.transform.localPosition = Vector3.zero;
            fx.transform.localRotation = Quaternion.identity;
            fx.transform.localScale = Vector3.one;
            fxone.mFx = fx;
            // Saved so OnStop can restore the instance's layer before parking it.
            fxone.mOldLayer = fx.gameObject.layer;

            // GetFxOneFromCache resets the slot's layer to 0, so a caller that sets a nonzero
            // layer on the FxOne has it applied to the instance; layer 0 falls back to 15.
            if (fxone.gameObject.layer != 0)
            {
                LuaInterface.LuaStatic.SetLayer(fx, fxone.gameObject.layer,true);
            }
            else
            {
                LuaInterface.LuaStatic.SetLayer(fx, 15, true);
            }

            if (FxCacheMan.Instance.RenderHide)
            {
                LuaInterface.LuaStatic.RenderHide(fx, true);
            }
            // Example: with a prefab duration of 2.5 the slot ends 2.5 seconds after play; if the
            // cache default is also -1, SetInvoke schedules nothing and the effect runs until it
            // is stopped.
            if (fxone.mDuration < 0)
            {
                fxone.mDuration = mDuration;
                fxone.SetInvoke(mDuration);
            }

        }
    }
    /// <summary>
    /// LifeEnd calls TurnEnable(false) before raising STOP, so LOD counts are released while mFx is
    /// still set; this then clears mFx and parks the instance for reuse.
    /// </summary>
    void OnStop(FxOne fxone)
    {
        if (m_loading)
        {
            m_deferGetFx.Remove(fxone);
        }
        else if (fxone.mFx != null)
        {
            LuaInterface.LuaStatic.SetLayer(fxone.mFx, fxone.mOldLayer, true);
            //有可能在外面Destroy了fxone.mFx
            fxone.mFx.transform.parent = mTrans;
            fxone.mFx.SetActive(false);
            fxone.mFx = null;
        }
    }

}

public class FxCacheMan : MonoBehaviour
{
    /// <summary>
    /// Parent of inactive pooled FxOne objects; GetFxOneFromCache takes child 0 first and Update
    /// trims from the front.
    /// </summary>
    Transform m_unusedFxOne;
    /// <summary>
    /// Parent of the per-prefab FxCache objects that Update scans for idle caches.
    /// </summary>
    Transform m_fxAssets;
    /// <summary>
    /// Keyed by prefab name; Update removes entries by GameObject name, which RequestFx sets to the
    /// same key.
    /// </summary>
    Dictionary<string, FxCache> m_fxCaches = new Dictionary<string, FxCache>();
    /// <summary>
    /// Active slots counted against m_maxFxones, stable ones included; GetFxOneFromCache adds to it
    /// and RemoveFx removes from it.
    /// </summary>
    List<FxOne> m_fxs = new List<FxOne>();
    //粒子个数
    int m_maxFxones = 20;
    /// <summary>
    /// Update destroys pooled slots beyond this count.
    /// </summary>
    int m_maxUnusedFxs = 20;
    private bool mRenderHide = false;

    public bool RenderHide
    {
        get { return mRenderHide; }
        set
        {
            mRenderHide = value;
            // Deactivating the manager hides every FxOne still parented under it; OnPlay and the
            // load callback also apply RenderHide to new instances.
            gameObject.SetActive(!mRenderHide);
        }
    }
    public int maxFxCount
    {
        set
        {
            // Values of zero or below are ignored, so the cap cannot be disabled this way.
            if (value > 0)
                m_maxFxones = value;
        }
        get { return m_maxFxones; }
    }
    public int maxUnusedFxCount
    {
        set
        {
            if (value > 0)
                m_maxUnusedFxs = value;
        }
        get { return m_maxUnusedFxs; }
    }
    private static FxCacheMan s_instance = null;
    /// <summary>
    /// Lazily finds an existing manager in the scene or creates one on a new GameObject.
    /// </summary>
    public static FxCacheMan Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = (FxCacheMan)FindObjectOfType(typeof(FxCacheMan));
                if (s_instance == null)
                {                    
                    s_instance = (new GameObject("FxCacheMan")).AddComponent<FxCacheMan>();   
                }
            }
            return s_instance;
        }
    }
    /// <summary>
    /// Example with the defaults High 10 and Mid 5: a level of 12 gives index 1, 7 gives 0 and 3
    /// gives -1. Negative values are ignored, and changing HighLodLevel or MidLodLevel only takes
    /// effect the next time lodLevel is set.
    /// </summary>
    public static int lodLevel
    {
        set
        {
            if (value >= 0)
            {
                m_lodLevel = value;
                if (m_lodLevel >= mHighLodLevel)
                {
                    mCurLodIndex = 1;
                }
                else if (m_lodLevel >= mMidLodLevel)
                {
                    mCurLodIndex = 0;
                }
                else
                {
                    mCurLodIndex = -1;
                }
            }
        }
        get { return m_lodLevel; }
    }

    public static int HighLodLevel
    {
        get { return mHighLodLevel; }
        set { mHighLodLevel = value; }
    }
    public static int MidLodLevel
    {
        get { return mMidLodLevel; }
        set { mMidLodLevel = value; }
    }
    public static int LodIndex
    {
        get { return mCurLodIndex; }
    }
    public static int GetMaxLodCostLevelCount(int lodIndedx, int costIndex)
    {
        return mMaxLodCostLevelCount[lodIndedx, costIndex];
    }
    public static void SetMaxLodCostLevelCount(int lodIndedx, int costIndex, int count)
    {
        mMaxLodCostLevelCount[lodIndedx, costIndex] = count;
    }
    public static int GetCurLodCostLevelCount(int lodIndedx, int costIndex)
    {
        return mCurLodCostLevelCount[lodIndedx, costIndex];
    }
    public static void SetCurLodCostLevelCount(int lodIndedx, int costIndex, int count)
    {
        mCurLodCostLevelCount[lodIndedx, costIndex] = count;
    }

    private static int m_lodLevel = 10;
    private static int mHighLodLevel = 10;
    private static int mMidLodLevel = 5;

    /// <summary>
    /// Per LOD index (row 0 or 1) and cost level (column 0 to 2), the number of playing effects
    /// allowed to use that LOD at once; other indices throw IndexOutOfRangeException.
    /// </summary>
    private static int[,] mMaxLodCostLevelCount = 
    {
        {5,3,1},
        {5,3,1},
    };
    /// <summary>
    /// Live counts that FxOne.TurnEnable increments on enable and decrements on disable.
    /// </summary>
    private static int[,] mCurLodCostLevelCount = new int[2, 3];
    /// <summary>
    /// Starts at 1 to match the default lodLevel 10 being at least HighLodLevel 10.
    /// </summary>
    private static int mCurLodIndex = 1;



    void Awake()
    {
        //FX
        GameObject goFx = new GameObject("unused FxOne");
        m_unusedFxOne = goFx.transform;
        m_unusedFxOne.parent = transform;

        goFx = new GameObject("assets");

        m_fxAssets = goFx.transform;
        m_fxAssets.parent = transform;
    }
    void Start()
    {
    }
    void Update()
    {
        // Runs the cleanup once every 60 frames instead of every frame.
        if (Time.frameCount % 60 == 0)
        {
            for (int i = 0; i < m_fxAssets.childCount; i++)
            {
                Transform t = m_fxAssets.GetChild(i);
                FxCache fxm = t.GetComponent<FxCache>();
                // A cache is removed once it has no users and 10 seconds have passed since its
                // last release.
                if (fxm.m_usedCount == 0 && Time.time - fxm.lastReleaseTime >= 10)
                {
                    m_fxCaches.Remove(fxm.gameObject.name);
                    fxm.SetDestroy();
                    Destroy(fxm.gameObject);
                    // Only one cache is removed per pass.
                    break;
                }
            }
            // Example: with 25 pooled slots and a maximum of 20, the first 5 children are
            // destroyed.
            int delCount = m_unusedFxOne.childCount - m_maxUnusedFxs;
            if (delCount > 0)
            {
                GameObject[] objs = new GameObject[delCount];
                for (int i = 0; i < delCount; i++)
                {
                    Transform t = m_unusedFxOne.GetChild(i);
                    objs[i] = t.gameObject;
                }
                for (int i = 0; i < objs.Length; i++)
                {
                    Destroy(objs[i]);
                }
            }
        }
    }

    //name prefab name
    //返回null表示不能分配fx，原因是当前的fxone太多了或者因为优先级太低了，调用者之后不能在调用FxOne了，如果你调用就会crash
    public FxOne RequestFx(string name, int priority)
    {

        // Larger priority numbers rank lower. Example with a cap of 20 and 21 non-stable slots
        // whose largest value is 10: a request at 12 is refused; a request at 5 stops the first
        // non-stable slot with a value above 5; a request at 10 stops the first slot with value
        // 10.
        if (m_fxs.Count > m_maxFxones)
        {
            int maxPri = -1;
            int cnt = 0;
            for (int index = 0; index < m_fxs.Count; index++)
            {
                FxOne one = m_fxs[index];
                if (one.Stable)
                    continue;
                if (one.priority > maxPri)
                {
                    maxPri = one.priority;
                }
                cnt++;
            }
            // Stable slots are left out of this count, so stable effects alone can never block a
            // request.
            if (cnt > m_maxFxones)
            {
                if (priority > maxPri)
                {
                    string info = string.Format("can't play fx:{0} due to too lower priority", name);
                    Debug.Log(info);

                    return null;
                }
                else
                {
                    //找同等优先级，优先删除
                    int foundPriIncex = 0;
                    bool foundPriority = false;
                    for (int index = 0; index < m_fxs.Count; index++)
                    {
                        FxOne one = m_fxs[index];
                        if (one == null)
                        {
                            m_fxs.Remove(one);
                            break;
                        }
                        if (!one.Stable && one.priority >= priority)
                        {
                            if (one.priority == priority && !foundPriority)
                            {
                                foundPriority = true;
                                foundPriIncex = index;
                            }
                            //更高优先级的fx，删除当前
                            else if (one.priority > priority)
                            {
                                // The slot is removed from m_fxs before Stop; for a non-stable
                                // slot, Stop runs LifeEnd and the cache's end handler, which
                                // returns it to the pool.
                                m_fxs.Remove(one);
                                cnt--;
                                if (one != null)
                                    one.Stop();
                                break;
                            }
                        }
                    }
                    //如果是同等优先级,删掉这个
                    if (cnt > m_maxFxones)
                    {
                        // Reached only when no slot with a larger value was evicted, so an
                        // equal-priority slot is stopped instead.
                        if (foundPriority)
                        {
                            FxOne one = m_fxs[foundPriIncex];
                            m_fxs.Remove(one);
                            if (one != null)
                                one.Stop();
                        }
                    }
                }
            }
        }


        // SetActive(false) comes after AddComponent, so FxCache.Awake has already cached mTrans;
        // an inactive cache also keeps parked instances hidden.
        FxCache fxm = null;
        if (!m_fxCaches.TryGetValue(name, out fxm))
        {
            //fx manager
            fxm = new GameObject(name).AddComponent<FxCache>();
            fxm.transform.parent = m_fxAssets;
            m_fxCaches[name] = fxm;
            fxm.transform.position = Vector3.zero;
            fxm.transform.localScale = Vector3.one;
            fxm.transform.rotation = Quaternion.identity;

            fxm.InitWithPrefab(name);
            fxm.gameObject.SetActive(false);
        }

        // The slot is already in m_fxs here; if Touch fails, GiveBack takes it out again and
        // returns it to the pool.
        FxOne fxone = GetFxOneFromCache();
        fxone.priority = priority;

        if (!fxm.Touch(fxone))
        {
            GiveBack(fxone);
            return null;
        }

        return fxone;
    }
    /// <summary>
    /// Reuses the first pooled slot or creates a new one, resets its layer, transform and name, and
    /// registers it as active; the slot stays inactive until PlayDo.
    /// </summary>
    FxOne GetFxOneFromCache()
    {
        FxOne fxone = null;
        if (m_unusedFxOne.childCount > 0)
        {
            Transform t = m_unusedFxOne.GetChild(0);
            fxone = t.GetComponent<FxOne>();
            t.parent = transform;
        }
        else
        {
            GameObject go = new GameObject("fx");
            go.transform.parent = transform;
            fxone = go.AddComponent<FxOne>();
        }

        fxone.gameObject.layer = 0;
        fxone.transform.position = Vector3.zero;
        fxone.transform.localScale = Vector3.one;
        fxone.transform.rotation = Quaternion.identity;
        fxone.gameObject.name = "fx";
        m_fxs.Add(fxone);
        return fxone;
    }
    /// <summary>
    /// Renamed and parked inactive under the unused container, where GetFxOneFromCache or the
    /// Update trim will find it.
    /// </summary>
    public void GiveBack(FxOne fxone)
    {
        RemoveFx(fxone);
        fxone.gameObject.name = "fx_del";
        fxone.transform.parent = m_unusedFxOne;
        fxone.gameObject.SetActive(false);
    }
    /// <summary>
    /// Only drops the slot from the active list; used directly for slots that were destroyed rather
    /// than pooled.
    /// </summary>
    public void RemoveFx(FxOne fxone)
    {
        m_fxs.Remove(fxone);
    }
}
