/*
 * Runs actions and coroutines on Unity's main thread in three priority levels, 0 to 2, from a loop
 * on a DontDestroyOnLoad GameObject whose behaviour steps once per frame. Other threads hand work
 * in through the locked m_new* lists, which the loop moves into the m_current* lists. Main-thread
 * actions may instead run at once when TryRunAction allows. Each frame the loop runs actions for
 * level 0, then 1, then 2, within an optional time and count budget, and then advances coroutines
 * one step each, capped per level. Every add method calls CheckInit first, which creates the
 * behaviour on first use.
 */
using LuaInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PriorityTaskQueue
{
    /// <summary>
    /// These limits are held here only until CheckInit creates the behaviour. After that, the
    /// properties read and write the behaviour's copies, so writing the public fields directly no
    /// longer changes scheduling. A value of zero or less disables that limit.
    /// </summary>
    float m_actionTimeLimit = 0;
    public int m_actionCountLimit = 0;
    public int m_coroutineCountLimit =0;

    string m_gameObjectName = null;
    PriorityTaskQueueBehaviour m_behaviour = null;

    List<Action> m_newActionList = new List<Action>();
    List<Action> m_currentActionList = new List<Action>();
    /// <summary>
    /// This list is used only as the lock object that guards m_newCoroutineLists.
    /// </summary>
    List<IEnumerator> m_newCoroutineList = new List<IEnumerator>();
    List<IEnumerator> m_currentCoroutineList = new List<IEnumerator>();
    /// <summary>
    /// These arrays are indexed by clamped priority. Sub-thread adds land in m_new*, which the
    /// frame loop drains into m_current* under the matching lock.
    /// </summary>
    List<Action>[] m_newActionLists = new List<Action>[MaxPriority];
    List<Action>[] m_currentActionLists = new List<Action>[MaxPriority];
    List<IEnumerator>[] m_newCoroutineLists = new List<IEnumerator>[MaxPriority];
    List<IEnumerator>[] m_currentCoroutineLists = new List<IEnumerator>[MaxPriority];

    static readonly int MaxPriority = 3;

    _SpinLock newActionSL = new _SpinLock();
    _SpinLock newCorotineSL = new _SpinLock();

    /// <summary>
    /// Holds the level the frame loop is processing, and TryRunAction refuses any action with a
    /// higher number. It starts at 0 and is left at 2 after each frame's action pass, so before the
    /// first pass only level-0 actions can run immediately from AddActionInMainThread.
    /// </summary>
    int m_currentActionPriority;
    int m_currentCoroutinePriority;
    /// <summary>
    /// Holds the budget spent since the last reset at the end of an action pass.
    /// m_runActionBeginTime and m_runActionDepth let nested actions be timed as one span.
    /// </summary>
    float m_actionUsedTime = 0f;
    int m_actionUsedCount = 0;
    float m_runActionBeginTime = 0f;
    int m_runActionDepth = 0;

    public PriorityTaskQueue(string gameObjectName)
    {
        for (int i = 0; i < MaxPriority; ++i)
        {
            m_newActionLists[i] = new List<Action>();
            m_currentActionLists[i] = new List<Action>();
            m_newCoroutineLists[i] = new List<IEnumerator>();
            m_currentCoroutineLists[i] = new List<IEnumerator>();
        }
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

    public class PriorityTaskQueueBehaviour : MonoBehaviour
    {
        public float ActionTimeLimit;
        public int ActionCountLimit;
        public int CoroutineCountLimit;

        PriorityTaskQueue self;

        public void Setup(PriorityTaskQueue self)
        {
            this.self = self;
        }

        void Start()
        {
            StartCoroutine(TaskCoroutine());
        }

        void RunPriorityActionsOnce(int priority)
        {
            List<Action> currentActionList = self.m_currentActionLists[priority];

            int end;
            if (ActionCountLimit > 0)
            {
                end = Math.Min(currentActionList.Count, ActionCountLimit - self.m_actionUsedCount);
            }
            else
            {
                end = currentActionList.Count;
            }
            // Setting the level before the loop lets TryRunAction accept this level's actions.
            // Nested main-thread adds at a higher-numbered level are refused and queued instead.
            self.m_currentActionPriority = priority;
            // Runs actions in list order until TryRunAction refuses one, which leaves that action
            // and the rest queued in order for the next frame. Count is re-read on each iteration,
            // so an action queued at this level by AddActionInMainThread during the pass is
            // reached in the same pass.
            for (int i = 0; i < currentActionList.Count; ++i)
            {
                Action action = currentActionList[i];
                bool done;
                try
                {
                    done = self.TryRunAction(action, priority);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    // A throwing action is logged and dropped rather than retried, and
                    // TryRunAction's finally block has already restored the depth and time.
                    done = true;
                }
                if (done)
                {
                    currentActionList[i] = null;
                }
                else
                {
                    break;
                }
            }
            // Nulls mark finished entries, and removing them only after the loop keeps the indices
            // stable while iterating.
            currentActionList.RemoveAll((item) => { return item == null; });
        }

        void RunActionsOnce()
        {
            // Pending sub-thread actions move over under the same lock the add methods use, so a
            // concurrent add lands either in this pass or in the next.
            lock (self.m_newActionLists)
            {
                for (int i = 0; i < MaxPriority; ++i)
                {
                    self.m_currentActionLists[i].AddRange(self.m_newActionLists[i]);
                    self.m_newActionLists[i].Clear();
                }
            }
            for (int i = 0; i < MaxPriority; ++i)
            {
                RunPriorityActionsOnce(i);
            }
            // The budget resets only here, so it covers main-thread adds made since the last pass
            // plus this pass. Example: with a count limit of 3, two AddActionInMainThread calls
            // that run at once during Update leave room for one queued action in the next pass.
            self.m_actionUsedTime = 0f;
            self.m_actionUsedCount = 0;
        }

        void RunPriorityCoroutinesOnce(int priority)
        {
            List<IEnumerator> currentCoroutineList = self.m_currentCoroutineLists[priority];

            int end;
            if (CoroutineCountLimit > 0)
            {
                // The cap applies per level. With a limit of 2, four level-0 coroutines and one
                // level-1 coroutine, three step this frame. The last two level-0 entries wait
                // until earlier ones finish, because list order is kept.
                end = Math.Min(currentCoroutineList.Count, CoroutineCountLimit);
            }
            else
            {
                end = currentCoroutineList.Count;
            }

            for (int i = 0; i < end; ++i)
            {
                IEnumerator coroutine = currentCoroutineList[i];
                bool alive;
                try
                {
                    // Current is never read, so a coroutine advances exactly one step per frame
                    // whatever it yields. An exception ends the coroutine after it is logged.
                    alive = coroutine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    alive = false;
                }
                if (!alive)
                {
                    currentCoroutineList[i] = null;
                }
            }
            currentCoroutineList.RemoveAll((item) => { return item == null; });
        }

        void RunCoroutinesOnce()
        {
            lock (self.m_newCoroutineList)
            {
                for (int i = 0; i < MaxPriority; ++i)
                {
                    self.m_currentCoroutineLists[i].AddRange(self.m_newCoroutineLists[i]);
                    self.m_newCoroutineLists[i].Clear();
                }
            }
            for (int i = 0; i < MaxPriority; ++i)
            {
                RunPriorityCoroutinesOnce(i);
            }
        }

        System.Collections.IEnumerator TaskCoroutine()
        {
            for (; ; )
            {
                // Yielding null first makes each pass run once per frame, after that frame's
                // Update calls.
                yield return null;
                RunActionsOnce();
                RunCoroutinesOnce();
            }
        }
    }

    int ClampPriority(int priority)
    {
        // Out-of-range levels are pinned to the nearest valid level, so -1 becomes 0 and 5 becomes
        // 2.
        if (priority < 0)
        {
            priority = 0;
        }
        if (priority >= MaxPriority)
        {
            priority = MaxPriority - 1;
        }
        return priority;
    }

    private bool HaveHighActionTask(int priority)
    {
        priority--;
        while (priority > 0)
        {
            if (m_currentActionLists[priority].Count>0)
            {
                return true;
            }
            priority--;
        }


        return false;
    }

    public void AddActionInMainThread(Action action, int priority)
    {
        CheckInit();
        priority = ClampPriority(priority);
        // When the level and budget allow, the action runs synchronously inside the caller.
        // Otherwise it is appended to the current list without the lock, so this method must be
        // called on the main thread.
        if (!TryRunAction(action, priority))
        {
            m_currentActionLists[priority].Add(action);
        }

    }

    public void AddActionInSubThread(Action action, int priority)
    {
        // CheckInit creates a GameObject on first use, so a main-thread call must have initialised
        // the queue before work arrives from another thread.
        CheckInit();
        priority = ClampPriority(priority);
        // Work queued here waits for the next frame's pass even if the budget would let it run
        // now.
        lock (m_newActionLists)
        {
            m_newActionLists[priority].Add(action);
        }
    }

    public void AddCoroutineInMainThread(IEnumerator coroutine, int priority)
    {
        CheckInit();
        priority = ClampPriority(priority);
        // The coroutine is only queued, as in the sub-thread variant, so its first MoveNext
        // happens in the next frame's pass.
        lock (m_newCoroutineList)
        {
            m_newCoroutineLists[priority].Add(coroutine);
        }
    }

    public void AddCoroutineInSubThread(IEnumerator coroutine, int priority)
    {
        CheckInit();
        priority = ClampPriority(priority);
        lock (m_newCoroutineList)
        {
            m_newCoroutineLists[priority].Add(coroutine);
        }
    }

    public void StartCoroutine(IEnumerator coroutine)
    {
        CheckInit();
        // The coroutine runs under Unity's own scheduler on the behaviour, outside the priority
        // lists and the coroutine cap, so its yield instructions are honoured.
        m_behaviour.StartCoroutine(coroutine);
    }

    /// <summary>
    /// The first call makes the host GameObject and has to come from the main thread.
    /// The limits set earlier are copied into the new behaviour.
    /// </summary>
    public void CheckInit()
    {
        // ReferenceEquals bypasses Unity's overloaded null check, so once the behaviour is set it
        // is never recreated, even if its GameObject is destroyed.
        if (object.ReferenceEquals(m_behaviour, null))
        {
            var taskQueueObject = new GameObject(m_gameObjectName != null ? m_gameObjectName : "PriorityTaskQueue");
            UnityEngine.Object.DontDestroyOnLoad(taskQueueObject);
            m_behaviour = taskQueueObject.AddComponent<PriorityTaskQueueBehaviour>();

            m_behaviour.Setup(this);
            m_behaviour.ActionTimeLimit = m_actionTimeLimit;
            m_behaviour.ActionCountLimit = m_actionCountLimit;
            m_behaviour.CoroutineCountLimit = m_coroutineCountLimit;
        }
    }

    bool TryRunAction(Action action, int priority)
    {
        // An action whose level number is above the level being processed is refused; see
        // m_currentActionPriority for how that level is set.
        if (m_currentActionPriority < priority)
        {
            return false;
        }

        float runActionBeginTime = 0f;
        if (m_behaviour.ActionTimeLimit > 0)
        {
            runActionBeginTime = CurrentTime();
            // Outside any action, the whole used time is checked. Inside a running action, the
            // outer action's elapsed time is added to it. Example: with a 10 ms limit, 4 ms used
            // and the outer action running for 7 ms, 4 + 7 ≥ 10, so the nested action is refused.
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
            // twice. For example, 4 ms used plus a 3 ms action gives 7 ms, and under a 5 ms limit
            // the next action is refused.
            if (m_behaviour.ActionTimeLimit > 0 && m_runActionDepth == 0)
            {
                m_actionUsedTime += CurrentTime() - runActionBeginTime;
            }
        }

        return true;
    }
}
