// Stand-in for UnityEngine (Unity engine): the yield instructions a coroutine can return, and AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal object m_Waiting;        // what the routine waits for (see EngineLoop)
        internal float m_ResumeTime;
        internal bool m_Done;
        internal bool m_Running;          // MoveNext is on the stack

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        volatile bool m_IsDone;
        float m_Progress;

        public AsyncOperation() { }
        internal AsyncOperation(bool done) { m_IsDone = done; m_Progress = done ? 1f : 0f; }

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_IsDone ? 1f : m_Progress; } }
        public int priority { get; set; }
        /// <summary>
        /// The value is only stored: isDone and progress ignore it. In Unity, false holds a scene
        /// load at progress 0.9 with isDone false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        internal void SetDone() { m_Progress = 1f; m_IsDone = true; }
        internal void SetProgress(float p) { m_Progress = p; }
    }
}
