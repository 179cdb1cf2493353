/*
 * Detects shakes in the accelerometer event stream and calls the Lua global OnShake for each one.
 * Update feeds every acceleration event of the frame to OnOneAccelerationEvent. That method keeps
 * a short queue of recent events, reports a shake when the new reading differs enough from a
 * queued one, and then swallows events during a cooldown. The thresholds are static, so they are
 * shared by every detector made through Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

class ShakeDetector : MonoBehaviour
{
    static float m_shakeAccelerationThreshold = 1.0f;
    static float m_shakeTimeThreshold = 0.1f;
    static float m_shakeInterval = 0.18f;
    private float m_leftShakeInterval = 0.0f;

    Queue<AccelerationEvent> m_eventQueue = new Queue<AccelerationEvent>();

    public static void Init()
    {
        GameObject go = new GameObject("ShakeDetector");
        go.AddComponent<ShakeDetector>();
    }

    public static void SetParam(float shakeAccelerationThreshold, float shakeTimeThreshold, float shakeInterval)
    {
        m_shakeAccelerationThreshold = shakeAccelerationThreshold;
        m_shakeTimeThreshold = shakeTimeThreshold;
        m_shakeInterval = shakeInterval;
    }

    void Start()
    {
    }

    void Update()
    {
        try
        {
            for (int i = 0; i < Input.accelerationEventCount; ++i)
            {
                AccelerationEvent evt = Input.GetAccelerationEvent(i);
                OnOneAccelerationEvent(evt);
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("ShakeDetector: Update Exception! " + ex.ToString());
        }
    }

    void OnOneAccelerationEvent(AccelerationEvent e)
    {
        try
        {
            float totalTime = 0 + e.deltaTime;
            foreach (AccelerationEvent item in m_eventQueue)
            {
                totalTime += item.deltaTime;
            }

            // Trims the oldest events until the window, counting the new event, is within the time
            // threshold and 30 events, always keeping two. With 0.03 s events and a 0.1 s
            // threshold, four queued events plus the new one (0.15 s) drop to two queued events
            // (0.09 s).
            float leftTime = totalTime;
            AccelerationEvent evt;
            while ((leftTime > m_shakeTimeThreshold || m_eventQueue.Count > 30) && m_eventQueue.Count >= 2)
            {
                if (m_eventQueue.Count <= 0) { break; }
                evt = m_eventQueue.Dequeue();
                leftTime -= evt.deltaTime;
            }

            int index = 0;
            foreach (AccelerationEvent item in m_eventQueue)
            {
                ++index;
                // Comparing squared distance with the squared threshold avoids a square root: a
                // change of 1.2 on one axis gives 1.44, which is a shake at threshold 1.
                if ((e.acceleration - item.acceleration).sqrMagnitude >= m_shakeAccelerationThreshold * m_shakeAccelerationThreshold)
                {
                    for (int i = 0; i < index; ++i)
                    {
                        if (m_eventQueue.Count <= 0) { break; }
                        m_eventQueue.Dequeue();
                    }

                    m_leftShakeInterval = m_shakeInterval;
                    RaiseShakeEvent();
                    break;
                }
            }

            m_eventQueue.Enqueue(e);

            // After a shake, queued events, including the new one, are dequeued and their
            // deltaTime is subtracted from the cooldown. While any cooldown remains, each later
            // event is dropped the same way, so the queue stays empty and cannot trigger.
            while (m_leftShakeInterval > 0 && m_eventQueue.Count > 0)
            {
                if (m_eventQueue.Count <= 0) { break; }
                evt = m_eventQueue.Dequeue();
                m_leftShakeInterval -= evt.deltaTime;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("ShakeDetector: OnOneAccelerationEvent Exception! " + ex.ToString());
        }
    }

    void RaiseShakeEvent()
    {
        IntPtr L = wLua.L.L;
        int oldTop = LuaDLL.lua_gettop(L);
        LuaDLL.lua_getglobal(L, "OnShake");

        if (!LuaDLL.lua_isnil(L, -1))
        {
            if (!wLua.L.PCall(0, 0))
            {
                UnityEngine.Debug.LogError("failed to call OnShake: " + LuaDLL.lua_tostring(L, -1));
                LuaDLL.lua_pop(L, 1);
            }
        }

        // Restoring the saved top also removes a nil OnShake value or any leftover results.
        LuaDLL.lua_settop(L, oldTop);
    }
}
