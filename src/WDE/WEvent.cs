/*
 * Base class for drama events, each driven through the states FREEZE, NOSTART, RUNNING and FINISH
 * by Update. On Start an event finds its drama and gathers its child events, then freezes them. A
 * frozen event hides its own GameObject on its next Update, and when the parent finishes, its
 * frozen children return to NOSTART and are reactivated, so events chain from parent to child. A
 * running event waits mDelayTime seconds, then calls OnStart once and OnUpdate every frame until
 * OnFinish is called. IsAllFinish checks the whole subtree.
 */
using UnityEngine;

using System.Collections.Generic;

namespace WDE
{
    public abstract class WEvent : MonoBehaviour
    {
        //定义运行状态，冻结/未开始/运行中/已完成。
        public enum STATUS
        {
            FREEZE, NOSTART, RUNNING, FINISH
        };

        protected STATUS mStatus = STATUS.NOSTART;
        /// <summary>
        /// Delay in seconds before OnStart; once it has elapsed it is set to zero, so OnUpdate then
        /// runs every frame.
        /// </summary>
        public float mDelayTime;
        /// <summary>
        /// Null when there are no child events, which FreezeNextEvent, OnFinish and IsAllFinish all
        /// check for.
        /// </summary>
        protected List<WEvent> childrenEvent;
        protected WDrama mDrama;
        protected float mTotalTime;

        public void SetDrama(WDrama drama)
        {
            mDrama = drama;
        }
        void Start()
        {
            mIsAllFinish = false;
            if (Application.isPlaying)
            {
                if (mDrama == null)
                {
                    // Falls back to the nearest WDrama up the hierarchy when SetDrama was not
                    // called before Start.
                    mDrama = GetComponentInParent<WDrama>();
                }

                childrenEvent = new List<WEvent>();
                GatherManagedEvents(this.transform, childrenEvent);

                //没有子事件时置空
                if (childrenEvent.Count == 0)
                {
                    childrenEvent = null;
                }
                mTotalTime = 0;
                FreezeNextEvent();
                OnStartImmediate();
                // Keeps a FREEZE already set by a parent's FreezeNextEvent, so the freeze holds
                // whether the parent's or the child's Start runs first.
                if (mStatus != STATUS.FREEZE)
                {
                    mStatus = STATUS.NOSTART;
                }
            }
        }

        /// <summary>
        /// Unlike the drama's version, this adds every enabled event on a node, and descends only
        /// when the node has none.
        /// </summary>
        void GatherManagedEvents(Transform trans, List<WEvent> managedEvents)
        {
            for (int i = 0; i < trans.childCount; i++)
            {
                Transform t = trans.GetChild(i);
                if (!t.gameObject.activeSelf)
                {
                    continue;
                }
                bool findEvent = false;
                WEvent[] events = t.GetComponents<WEvent>();
                foreach (var evt in events){
                    if (evt != null && evt.enabled)
                    {
                        findEvent = true;
                        managedEvents.Add(evt);
                    }
                }
                if(!findEvent){
                    GatherManagedEvents(t, managedEvents);
                }
            }
        }
        

        void Update()
        {
            if (Application.isPlaying)
            {
                if (mStatus == STATUS.FINISH)
                {
                    return;
                }

                if (mStatus == STATUS.FREEZE)
                {
                    // Deactivating stops this Update until the parent's OnFinish sets NOSTART and
                    // reactivates the object.
                    gameObject.SetActive(false);
                    return;
                }
                
                mTotalTime += Time.deltaTime;
                // With mDelayTime 0.5 and frames of 0.2 s, the totals are 0.2, 0.4 and 0.6. The
                // third frame passes, leaving mTotalTime at 0.1 and mDelayTime at 0, so every
                // later frame passes too.
                if (mTotalTime >= mDelayTime)
                {
                    mTotalTime -= mDelayTime;
                    mDelayTime = 0;
                    if (mStatus == STATUS.NOSTART)
                    {
                        mStatus = STATUS.RUNNING;
                        OnStart();
                    }
                    OnUpdate();
                }
            }
        }

        /// <summary>
        /// Returns to NOSTART and reruns the delay check against the current mDelayTime, which is
        /// zero once it has elapsed.
        /// </summary>
        public void Reset()
        {
            mStatus = STATUS.NOSTART;
            mTotalTime = 0;
        }

        void FreezeNextEvent()
        {
            if (childrenEvent != null)
            {
                foreach (WEvent evt in childrenEvent)
                {
                    evt.mStatus = WEvent.STATUS.FREEZE;
                }
            }
        }

        // [一帧动作](关乎于定位以及初始化操作)
        protected virtual void OnStartImmediate() { }
        // [在这个时间内的行为](相当于一个有声音有动作有变化的过程)
        protected virtual void OnStart()
        {
            // Registration happens only here, so an override that skips base.OnStart is not
            // released by the drama.
            if (mDrama != null)
            {
                mDrama.RegisterEvent(this);
            }
        }
        protected virtual void OnUpdate() { }
        
    //这个函数做的几件事
    //(1)标记完成状态
    //(2)解冻子事件
    //(3)激活子事件节点
        protected virtual void OnFinish()
        {
            // Guarding on FINISH lets subclasses call this from several places without unfreezing
            // the children twice.
            if (mStatus == STATUS.FINISH)
            {
                return;
            }
            mStatus = STATUS.FINISH;
            if (childrenEvent != null)
            {
                foreach (WEvent evt in childrenEvent)
                {
                    // Only frozen children are reactivated; children in another state are left
                    // unchanged.
                    if (evt.mStatus == STATUS.FREEZE)
                    {
                        evt.mStatus = STATUS.NOSTART;
                        evt.gameObject.SetActive(true);
                    }
                }
            }
        }

        public void Finish()
        {
            OnFinish();
        }
        public virtual bool IsFinish()
        {
            return mStatus == STATUS.FINISH;
        }

        private bool mIsAllFinish = false;
        public bool IsAllFinish()
        {
            // Once the whole subtree has finished the result is cached and the children are not
            // checked again.
            if (mIsAllFinish)
            {
                return true;
            }
            if (!IsFinish())
            {
                return false;
            }
            if (childrenEvent != null)
            {
                foreach (WEvent evt in childrenEvent)
                {
                    bool ret = evt.IsAllFinish(); //做子孙的状态检查
                    if (!ret)
                    {
                        return false;
                    }
                }
            }
            mIsAllFinish = true;
            return true;
        }

        //释放资源，对基类的EVENT脚本来说，释放只是做了状态标记
        public virtual void ReleaseResource()
        {
            // The base class only marks itself finished; subclasses override this to release more.
            mStatus = STATUS.FINISH;
        }
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(transform.position, new Vector3(1, 1, 1));
        }

        public abstract string GetEventType();
    };
};
