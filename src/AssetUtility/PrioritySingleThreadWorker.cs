/*
 * Runs queued callbacks one at a time on a single dedicated background thread, choosing from three
 * FIFO queues where index 0 is served first. StartTask and StartTaskWithCallback add work under a
 * lock on the queue array, then signal an auto-reset event. WorkerProc drains every queue in
 * priority order and then sleeps on that event. Stop sets a volatile flag and signals the event,
 * and the thread returns the next time it checks the flag between drains. Exceptions escaping a
 * task are logged through Unity and do not end the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace AssetUtility
{
    public sealed class PrioritySingleThreadWorker
    {
        /// <summary>
        /// Number of priority levels; the queue index doubles as the priority, so 0 outranks 2.
        /// </summary>
        private static readonly int MaxPriority = 3;

        public PrioritySingleThreadWorker()
        {
            for (int i = 0; i < MaxPriority; i++)
            {
                m_taskQueues[i] = new Queue<Action>();
            }

            m_thread = new Thread(WorkerProc);
            m_thread.Start();
        }

        public void Stop()
        {
            m_stopFlag = true;
            m_newTaskEvent.Set();
        }

        /// <summary>
        /// Out-of-range priorities are clamped rather than rejected, so 7 becomes 2 and -1 becomes
        /// 0. The event is set only after the task is in its queue, so the woken worker finds it.
        /// </summary>
        public void StartTask(Action task, int priority)
        {
            if (task == null)
            {
                throw new Exception("param 1 can not be null");
            }

            if (priority < 0)
            {
                priority = 0;
            }

            if (priority >= MaxPriority)
            {
                priority = MaxPriority - 1;
            }

            lock (m_taskQueues)
            {
                m_taskQueues[priority].Enqueue(task);
            }
            m_newTaskEvent.Set();
        }

        /// <summary>
        /// Wraps task so it runs on the worker thread and its result goes to onFinish. Without
        /// onException, a thrown exception is rethrown and ends up logged by WorkerProc. An
        /// exception from onFinish is logged the same way.
        /// </summary>
        public void StartTaskWithCallback<T>(Func<T> task, Action<T> onFinish, Action<Exception> onException,
                                             int priority)
        {
            if (task == null)
            {
                throw new Exception("param 1 can not be null");
            }
            StartTask(() =>
                          {
                              T res;
                              try
                              {
                                  res = task();
                              }
                              catch (Exception e)
                              {
                                  if (onException != null)
                                  {
                                      onException(e);
                                      return;
                                  }
                                  else
                                  {
                                      throw;
                                  }
                              }
                              if (onFinish != null)
                              {
                                  onFinish(res);
                              }
                          }, priority);
        }

        /// <summary>
        /// Sets the OS scheduling priority of the worker thread, which is separate from the
        /// per-task queue priority.
        /// </summary>
        public void SetThreadPriority(System.Threading.ThreadPriority priority)
        {
            m_thread.Priority = priority;
        }

        private void WorkerProc()
        {
            while (true)
            {
                if (m_stopFlag)
                {
                    return;
                }

                while (true)
                {
                    Action task = null;

                    lock (m_taskQueues)
                    {
                        // Each pass scans from index 0, so a lower-index task queued mid-drain
                        // runs before any remaining higher-index ones.
                        for (int i = 0; i < MaxPriority; i++)
                        {
                            Queue<Action> taskQueue = m_taskQueues[i];
                            if (taskQueue.Count > 0)
                            {
                                task = taskQueue.Dequeue();
                                break;
                            }
                        }
                    }

                    if (task == null)
                    {
                        break;
                    }

                    try
                    {
                        task();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }

                // The event auto-resets. A Set that arrived while draining leaves it signaled, so
                // this returns at once and the new task is not missed.
                m_newTaskEvent.WaitOne();
            }
        }

        private Queue<Action> m_taskQueue = new Queue<Action>();
        private Queue<Action>[] m_taskQueues = new Queue<Action>[MaxPriority];

        private Thread m_thread;
        private EventWaitHandle m_newTaskEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
        private volatile bool m_stopFlag;
        private static int eventcount;
    }
}
