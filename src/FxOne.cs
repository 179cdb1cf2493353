/*
 * Represents one playable effect slot. Play2 starts it and may schedule LifeEnd after a duration,
 * then PlayDo raises PLAY so the owning cache attaches a visual instance to mFx. Stop or the
 * scheduled LifeEnd deactivates the slot and raises STOP so the cache reclaims the instance. For
 * non-stable slots only, LifeEnd also calls the end handler that returns the object to the pool.
 * TurnEnable keeps FxCacheMan's shared LOD counters balanced, uncounting on disable the cell it
 * counted on enable.
 */
using UnityEngine;


/// 战斗特效在附加到实体上后，受到战斗层级的影响
public class FxOne : MonoBehaviour
{
    public string ResName;
    public int id = 0;              //ui 外面记录当前的cfgid 用的
    /// <summary>
    /// Set by FxCache.Touch; called with false from LifeEnd for non-stable slots and with true from
    /// OnDestroy.
    /// </summary>
    ECGFXEventHandler m_OnLifeEnd = null;
    ECGFXPlayOrStopEventHandler m_OnPlayOrStop = null;
    bool m_playing = false;           //播放中
    /// <summary>
    /// Negative means there is no timed end unless FxCache.OnPlay supplies the prefab default.
    /// </summary>
    public float mDuration = -1f;    //持续时间
    float mStartTime;
    public GameObject mFx;
    public int priority = 10;
    public int mOldLayer;
    /// <summary>
    /// LOD row this slot was counted under, or -1 when it was not counted; disable decrements this
    /// row even if FxCacheMan.LodIndex has changed meanwhile.
    /// </summary>
    int mRealLodIndex = -1;
    public float shaderParam = 0f;
    /// <summary>
    /// Stable slots are skipped by the RequestFx cap, are not returned to the pool by LifeEnd, and
    /// may be restarted while playing.
    /// </summary>
    bool mStable = false;
    private bool mNeedHighLod = false;
    /// <summary>
    /// Lets OnDestroy skip handler calls while the application is quitting.
    /// </summary>
    private bool m_isQuiting = false;

    public float GetStartTime()
    {
        return mStartTime;
    }
	// Use this for initialization
    void Start()
    {
	
	}
    void Awake()
    {
    }
    void OnApplicationQuit()
    {
        m_isQuiting = true;
    }
    //不管stable还是unstable
    void OnDestroy()
    {
        // A slot destroyed while playing cancels its timer, releases its LOD count and tells the
        // cache with isDestroy true, so usage drops without pooling a destroyed object.
        if (m_playing&&!m_isQuiting)
        {
            if (IsInvoking())
                CancelInvoke();

            TurnEnable(false);

            if (m_OnLifeEnd != null)
                m_OnLifeEnd(this, true);
        }
    }

    public bool IsPlaying()
    {
        return m_playing;
    }
    
    public bool Stable
    {
        get { return mStable; }
        set { mStable = value; }
    }
    public void SetEndHandler(ECGFXEventHandler handler)
    {
        m_OnLifeEnd = handler;
    }
    public void SetPlayOrStopHandler(ECGFXPlayOrStopEventHandler handler)
    {
        m_OnPlayOrStop = handler;
    }
    //玩家已经处理的fx不再支持播放了
    //持续时间 小于0 表示有资源文件决定，大于等于0表示这个子表的duration
    public void Play2(float duration, bool needHighLod)
    {
        // A non-stable slot that is already playing ignores a repeated play; a stable slot
        // restarts through Stop, which does not pool it.
        if (m_playing)
        {
            if (!mStable)
                return;

            Stop();            
        }

        m_playing = true;
        if (IsInvoking())
            CancelInvoke();
        // Example: a duration of 1.5 schedules LifeEnd 1.5 seconds from now; -1 schedules nothing
        // here, and the cache default may be applied later through SetInvoke.
        mDuration = -1;
        mStartTime = Time.time;
        if (duration >= 0)
        {
            mDuration = duration;
        }

        if(mDuration >= 0)
        {
            Invoke("LifeEnd", mDuration);
        }

        // Set before PlayDo because TurnEnable reads it.
        mNeedHighLod = needHighLod;

        PlayDo();
    }
    public void Play(float duration)
    {
        Play2(duration, false);
    }

    /// <summary>
    /// Does nothing if an Invoke is pending, so an explicit Play2 duration is not overridden; a
    /// value of zero or below schedules nothing.
    /// </summary>
    public void SetInvoke(float t)
    {
        if (IsInvoking())
            return;

        if (t > 0)
        {
            Invoke("LifeEnd", t);
        }


    }
    /// <summary>
    /// TurnEnable runs before STOP because the cache's OnStop clears mFx, which TurnEnable needs in
    /// order to release the LOD count.
    /// </summary>
    protected void LifeEnd()
    {
        m_playing = false;
        TurnEnable(false);
        this.gameObject.SetActive(false);
        id = 0;
        if (m_OnPlayOrStop != null)
            m_OnPlayOrStop(this, FXEVENT_ENUM.STOP);

        //unstable
        if (!mStable)
        {
            if (m_OnLifeEnd != null)
                m_OnLifeEnd(this, false);
        }
    }
    /// <summary>
    /// PLAY fires first so the cache sets mFx before TurnEnable reads it; while the prefab is
    /// loading, mFx stays null and the load callback calls PlayDo again.
    /// </summary>
    public void PlayDo()
    {
        if (m_OnPlayOrStop != null)
            m_OnPlayOrStop(this, FXEVENT_ENUM.PLAY);

        this.gameObject.SetActive(true);
        TurnEnable(true);
    }
    //可以不通过fxmanager，直接Stop fxone.
    public void Stop()
    {
        // Cancelling first keeps a pending LifeEnd from running a second time.
        if (IsInvoking())
            CancelInvoke();
        LifeEnd();
    }

    private void TurnEnable(bool enable)
    {
        if (mFx != null)
        {
            FxLOD lodcomp = mFx.GetComponent<FxLOD>();
            if (lodcomp != null)
            {
                // Only costLevel 1 to 3 (index 0 to 2) is counted. Example at LodIndex 1 with
                // costLevel 3 and a maximum of 1: the first slot is counted and plays at the
                // current lodLevel; the next finds 1 ≥ 1, plays at lodLevel 0 and is not counted.
                int index = lodcomp.costLevel - 1;
                if (index >= 0 && index <= 2)
                {
                    if (enable)
                    {
                        mRealLodIndex = FxCacheMan.LodIndex;
                        int lodLevel = FxCacheMan.lodLevel;

                        if (mRealLodIndex >= 0)
                        {
                            int curLodCount = FxCacheMan.GetCurLodCostLevelCount(mRealLodIndex, index);
                            if (!mNeedHighLod)
                            {
                                int maxLodCount = FxCacheMan.GetMaxLodCostLevelCount(mRealLodIndex, index);
                                // When mNeedHighLod is set the limit is skipped, but the slot is
                                // still counted.
                                if (curLodCount >= maxLodCount)
                                {
                                    mRealLodIndex = -1;
                                    lodLevel = 0;
                                }
                            }
                            if (mRealLodIndex >= 0)
                            {
                                FxCacheMan.SetCurLodCostLevelCount(mRealLodIndex, index, curLodCount + 1);
                            }
                        }
                        lodcomp.TurnEnable(enable, lodLevel);
                    }
                    else
                    {
                        // Decrements the same cell that was incremented on enable, then clears the
                        // record so a second disable cannot decrement it twice.
                        if (mRealLodIndex >= 0)
                        {
                            int curLodCount = FxCacheMan.GetCurLodCostLevelCount(mRealLodIndex, index);
                            FxCacheMan.SetCurLodCostLevelCount(mRealLodIndex, index, curLodCount - 1);
                            mRealLodIndex = -1;
                        }
                        lodcomp.TurnEnable(enable, FxCacheMan.lodLevel);
                    }
                }
                else
                {
                    lodcomp.TurnEnable(enable, FxCacheMan.lodLevel);
                }
            }
            // shaderParam is applied once, on the next enable or disable, to the first
            // MeshRenderer's shared material, which every renderer using that material shares, and
            // is then reset to 0.
            if (shaderParam != 0)
            {
                MeshRenderer meshRender = mFx.GetComponentInChildren<MeshRenderer>();
                if(meshRender != null && meshRender.sharedMaterial)
                {
                    meshRender.sharedMaterial.SetFloat("_MaxAngle", shaderParam);
                }
                shaderParam = 0f;
            }
        }
    }
}
