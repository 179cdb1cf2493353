/*
 * Runs a drama as a container for WEvent components. On Start it collects its top-level child
 * events from the hierarchy, and IsFinish reports true once every one of them and all their
 * descendants have finished. Events register themselves here when they start, and ReleaseResource
 * walks that list to release them. A string-keyed table lets events share Unity objects by id.
 * Subclasses add per-frame logic by overriding OnUpdate.
 */
using UnityEngine;

using System.Collections.Generic;

namespace WDE
{
    //剧情，按照顺序播放指向性事件，包括动画，音乐，移动，摄像机控制，光效等事件。
    //生命周期：DRAMA作为一个脚本载具被执行，它需要保证所有EVENT脚本的依赖都没有被释放，然后当管理的子EVENT都为FINISH状态时视为执行完成。
    //
    //"Drama management class, this is base class, your should make all your drama class extend thiis class";
    //这是最基础的剧情管理组件，它持有所有事件的引用（已经启用的事件），这样它可以统一释放资源。

    public class WDrama : MonoBehaviour
    {
        /// <summary>
        /// Nothing in this class sets this flag; WEventMove stops moving the driver once it is
        /// true.
        /// </summary>
        [System.NonSerialized]
        public bool isFinished;
        /// <summary>
        /// mAllEvents holds only events that reached WEvent.OnStart and registered, while
        /// mChildEvents holds the top-level events used by IsFinish.
        /// </summary>
        readonly List<WEvent> mAllEvents = new List<WEvent>();
        readonly List<WEvent> mChildEvents = new List<WEvent>();

        /// <summary>
        /// Keyed by id; RegisterObject overwrites an existing entry with the same id.
        /// </summary>
        public readonly Dictionary<string, Object> objs = new Dictionary<string, Object>();

        private string m_identity;
        public string identity
        {
            set
            {
                m_identity = value;
            }
            get
            {
                return m_identity;
            }
        }
        void Awake()
        {
            identity = name;
        }
        void Start()
        {
            // A drama and an event on the same GameObject are rejected with an exception.
            if (GetComponent<WEvent>() != null)
            {
                throw new System.Exception("Drama can't have Event too:" + gameObject.name);
            }
            mAllEvents.Clear();
            mChildEvents.Clear();
            // Only children active at Start are gathered, so nodes activated later are not tracked
            // by IsFinish.
            GatherManagedEvents(this.transform, mChildEvents);
        }
        /// <summary>
        /// Inactive nodes are skipped with their whole subtree, and a node with no WEvent is
        /// searched further down. A node with events adds only its first enabled one and is not
        /// descended, because that event gathers its own children. A node whose events are all
        /// disabled adds nothing and is not searched below.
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
                WEvent[] events = t.GetComponents<WEvent>();
                if (events.Length == 0)
                {
                    //没有事件说明是子父级或者叶子节点
                    GatherManagedEvents(t, managedEvents);
                }
                else
                {
                    //否则说明是一个事件节点，只取第一个启用的事件组件
                    foreach (var evt in events)
                    {
                        if (evt != null && evt.enabled)
                        {
                            managedEvents.Add(evt);
                            break;
                        }
                    }
                }
            }
        }

        void Update()
        {
            OnUpdate();
        }

        protected virtual void OnUpdate() { }

        /// <summary>
        /// With no child events this returns true at once.
        /// </summary>
        public bool IsFinish()
        {
            foreach (WEvent evt in mChildEvents)
            {
                if (!evt.IsAllFinish())
                {
                    return false;
                }
            }
            return true;
        }

        public void RegisterEvent(WEvent wevent)
        {
            mAllEvents.Add(wevent);
        }

        public void UnRegisterEvent(WEvent wevent)
        {
            mAllEvents.Remove(wevent);
        }

        public void RegisterObject(string id, UnityEngine.Object go)
        {
            objs[id] = go;
        }

        public void UnRegisterObject(string id)
        {
            objs.Remove(id);
        }

        public UnityEngine.Object GetUnityObject(string name)
        {
            UnityEngine.Object os;
            if (objs.TryGetValue(name, out os))
            {
                return os;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Events are released in reverse registration order before the lists are cleared.
        /// mChildEvents is left as is, so IsFinish still reads the same events.
        /// </summary>
        public void ReleaseResource()
        {
            //释放掉所有事件，最后一步是把事件列表清空
            int cnt = mAllEvents.Count;
            for (int i = cnt - 1; i >= 0; --i)
            {
                mAllEvents[i].ReleaseResource();
            }
            mAllEvents.Clear();
            objs.Clear();
        }
    };
};
