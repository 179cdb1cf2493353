/*
 * Delays the onFinished callbacks by a number of frames after each BeginInvoke call. Calls are
 * counted, so several calls queue and each one fires onFinished once, one after another, each
 * after its own frame wait.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/DelayNotify")]
public class UIDelayNotify : MonoBehaviour {

    public int waitFrames = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private int m_invokeCount = 0;
    private int m_waitedFrames = 0;

    /// <summary>
    /// MonoBehaviour's LateUpdate method.
    /// </summary>

    void LateUpdate ()
    {
        if (m_invokeCount == 0)
            return;

        // With waitFrames 2, the frame counter goes 0, 1, 2 and the callbacks run on the third
        // LateUpdate after the call; with 0 they run on the next LateUpdate.
        if (m_waitedFrames >= waitFrames)
        {
            EventDelegate.Execute(onFinished);
            // The counter resets, so a second queued call waits its full waitFrames again.
            m_waitedFrames = 0;
            m_invokeCount--;
        }
        else
        {
            m_waitedFrames++;
        }
    }

    public void BeginInvoke ()
    {
        m_invokeCount++;
    }
}
