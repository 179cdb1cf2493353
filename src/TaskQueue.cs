/*
 * Runs queued actions and coroutines on Unity's main thread from a loop on a DontDestroyOnLoad
 * GameObject that CheckInit creates on first use. Other threads add work to m_newActionList and
 * m_newCoroutineList under locks. Each frame the loop moves that work into the current lists, runs
 * actions in order within an optional time and count budget, and then advances coroutines one step
 * each up to a cap. Main-thread actions can skip the queue and run at once when the budget allows.
 */
using LuaInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskQueue
{
    /// <summary>
    /// These limits are kept here only until CheckInit runs. After that, the properties use the
    /// behaviour's copies, so writing the public fields no longer changes scheduling. A value of
    /// zero or less disables that limit.
    /// </summary>
    float m_actionTimeLimit = 0;
    public int m_actionCountLimit = 0;
    public int m_coroutineCountLimit = 0;

    string m_gameObjectName = null;
    TaskQueueBehaviour m_behaviour = null;

    List<Action> m_newActionList = new List<Action>();
    List<Action> m_currentActionList = new List<Action>();
    List<IEnumerator> m_newCoroutineList = new List<IEnumerator>();
    List<IEnumerator> m_currentCoroutineList = new List<IEnumerator>();

    /// <summary>
    /// Holds the budget spent since the end of the last action pass. The depth and begin time let
    /// nested actions be timed as one span.
    /// </summary>
    float m_actionUsedTime = 0f;
    int m_actionUsedCount = 0;
    float m_runActionBeginTime = 0f;
    int m_runActionDepth = 0;

    public TaskQueue(string gameObjectName)
    {
        m_gameObjectName = gameObjectName;
    }

    static float CurrentTime()
    {
        return Time.realtimeSinceStartup;
    }

    public float ActionTimeLimit
    {
        get
        {
            return m_behaviour != null ? m_behaviour.ActionTimeLimit : m_actionTimeLimit;
        }
        set
        {
            if (m_behaviour != null)
            {
                m_behaviour.ActionTimeLimit = value;
            }
            else
            {
                m_actionTimeLimit = value;
            }
        }
    }

    public int ActionCountLimit
    {
        get
        {
            return m_behaviour != null ? m_behaviour.ActionCountLimit : m_actionCountLimit;
        }
        set
        {
            if (m_behaviour != null)
            {
                m_behaviour.ActionCountLimit = value;
            }
            else
            {
                m_actionCountLimit = value;
            }
        }
    }

    public int CoroutineCountLimit
    {
        get
        {
            return m_behaviour != null ? m_behaviour.CoroutineCountLimit : m_coroutineCountLimit;
        }
        set
        {
            if (m_behaviour != null)
            {
                m_behaviour.CoroutineCountLimit = value;
            }
            else
            {
                m_coroutineCountLimit = value;
            }
        }
    }

    public class TaskQueueBehaviour : MonoBehaviour
    {
        public float ActionTimeLimit;
        public int ActionCountLimit;
        public int CoroutineCountLimit;

        TaskQueue self;

        public void Setup(TaskQueue self)
        {
            this.self = self;
        }

        void Start()
        {
            StartCoroutine(TaskCoroutine());
        }

        void RunActionsOnce()
        {
            // Pending actions move over under the same lock the add methods use, so a concurrent
            // add lands either in this pass or in the next.
            lock (self.m_newActionList)
            {
                self.m_currentActionList.AddRange(self.m_newActionList);
                self.m_newActionList.Clear();
            }

            int end;
            if (ActionCountLimit > 0)
            {
                end = Math.Min(self.m_currentActionList.Count, ActionCountLimit - self.m_actionUsedCount);
            }
            else
            {
                end = self.m_currentActionList.Count;
            }
            // Runs actions in list order until TryRunAction refuses one, which leaves that action
            // and the rest queued in order. Count is re-read on each iteration, so an action
            // queued by AddActionInMainThread during the pass is reached in the same pass.
            for (int i = 0; i < self.m_currentActionList.Count; ++i)
            {
                Action action = self.m_currentActionList[i];
                bool done;
                try
                {
                    done = self.TryRunAction(action);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    // A throwing action is logged and dropped rather than retried.
                    done = true;
                }
                if (done)
                {
                    self.m_currentActionList[i] = null;
                }
                else
                {
                    break;
                }
            }
            self.m_currentActionList.RemoveAll((item) => { return item == null; });
            // The budget resets only here, so it covers main-thread adds since the last pass plus
            // this pass. With a count limit of 3, two actions run by AddActionInMainThread during
            // Update leave room for one queued action.
            self.m_actionUsedTime = 0f;
            self.m_actionUsedCount = 0;
        }

        void RunCoroutinesOnce()
        {
            lock (self.m_newCoroutineList)
            {
                self.m_currentCoroutineList.AddRange(self.m_newCoroutineList);
                self.m_newCoroutineList.Clear();
            }

            int end;
            if (CoroutineCountLimit > 0)
            {
                // With a cap of 2 and five coroutines, the first two in list order step each
                // frame. The rest wait until those finish, because list order is kept.
                end = Math.Min(self.m_currentCoroutineList.Count, CoroutineCountLimit);
            }
            else
            {
                end = self.m_currentCoroutineList.Count;
            }
            for (int i = 0; i < end; ++i)
            {
                IEnumerator coroutine = self.m_currentCoroutineList[i];
                bool alive;
                try
                {
                    // Current is never read, so each coroutine advances exactly one step per frame
                    // whatever it yields.
                    alive = coroutine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    alive = false;
                }
                if (!alive)
                {
                    self.m_currentCoroutineList[i] = null;
                }
            }
            self.m_currentCoroutineList.RemoveAll((item) => { return item == null; });
        }

        System.Collections.IEnumerator TaskCoroutine()
        {
            for (; ; )
            {
                // Yielding first makes each pass run once per frame, after that frame's Update
                // calls.
                yield return null;
                RunActionsOnce();
                RunCoroutinesOnce();
            }
        }
    }

    public void AddActionInMainThread(Action action)
    {
        CheckInit();
        // When the budget allows, the action runs synchronously inside the caller. Otherwise it is
        // appended to the current list without the lock, so this method must be called on the main
        // thread.
        if (!TryRunAction(action))
        {
            m_currentActionList.Add(action);
        }
    }

    public void AddActionInSubThread(Action action)
    {
        // CheckInit creates a GameObject on first use, so a main-thread call must have initialised
        // the queue before work arrives from another thread.
        CheckInit();
        lock (m_newActionList)
        {
            m_newActionList.Add(action);
        }
    }

    public void AddCoroutineInMainThread(IEnumerator coroutine)
    {
        CheckInit();
        // The coroutine is only queued, as in the sub-thread variant, so its first MoveNext
        // happens in the next frame's pass.
        lock (m_newCoroutineList)
        {
            m_newCoroutineList.Add(coroutine);
        }
    }

    public void AddCoroutineInSubThread(IEnumerator coroutine)
    {
        CheckInit();
        lock (m_newCoroutineList)
        {
            m_newCoroutineList.Add(coroutine);
        }
    }

    public void StartCoroutine(IEnumerator coroutine)
    {
        CheckInit();
        // The coroutine runs under Unity's own scheduler, outside the queue and the cap, so its
        // yield instructions are honoured.
        m_behaviour.StartCoroutine(coroutine);
    }

    /// <summary>
    /// The limits set before the first call are copied into the new behaviour.
    /// </summary>
    public void CheckInit()
    {
        // ReferenceEquals bypasses Unity's overloaded null check, so once the behaviour is set it
        // is never recreated, even after its GameObject is destroyed.
        if (object.ReferenceEquals(m_behaviour, null))
        {
            var taskQueueObject = new GameObject(m_gameObjectName != null ? m_gameObjectName : "TaskQueue");
            UnityEngine.Object.DontDestroyOnLoad(taskQueueObject);
            m_behaviour = taskQueueObject.AddComponent<TaskQueueBehaviour>();

            m_behaviour.Setup(this);
            m_behaviour.ActionTimeLimit = m_actionTimeLimit;
            m_behaviour.ActionCountLimit = m_actionCountLimit;
            m_behaviour.CoroutineCountLimit = m_coroutineCountLimit;
        }
    }

    bool TryRunAction(Action action)
    {
        float runActionBeginTime = 0f;
        if (m_behaviour.ActionTimeLimit > 0)
        {
            runActionBeginTime = CurrentTime();
            // Outside any action, the whole used time is checked. From inside a running action,
            // the outer action's elapsed time is added to it. Example: with a 10 ms limit, 4 ms
            // used and the outer action running for 7 ms, 4 + 7 ≥ 10 refuses the nested action,
            // which the caller then queues.
            if (m_runActionDepth == 0)
            {
                if (m_actionUsedTime >= m_behaviour.ActionTimeLimit)
                {
                    return false;
                }
                m_runActionBeginTime = runActionBeginTime;
            }
            else if (m_actionUsedTime + runActionBeginTime - m_runActionBeginTime >= m_behaviour.ActionTimeLimit)
            {
                return false;
            }
        }
        if (m_behaviour.ActionCountLimit > 0
            && m_actionUsedCount >= m_behaviour.ActionCountLimit)
        {
            return false;
        }
        // The count is spent before the action runs, so a throwing action still uses its slot.
        ++m_actionUsedCount;
        ++m_runActionDepth;
        try
        {
            action();
        }
        finally
        {
            --m_runActionDepth;
            // Only the outermost call adds its elapsed span, so nested actions are not counted
            // twice. For example, 4 ms used plus a 3 ms action gives 7 ms, which refuses the next
            // action under a 5 ms limit.
            if (m_behaviour.ActionTimeLimit > 0 && m_runActionDepth == 0)
            {
                m_actionUsedTime += CurrentTime() - runActionBeginTime;
            }
        }

        return true;
    }

}	// class TaskQueue
