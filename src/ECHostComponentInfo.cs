/*
 * Holds a static timer shared by the whole program; RestHostComponentInfo sets it back to zero.
 */
using UnityEngine;

public class ECHostComponentInfo
{
    public static float m_fSyncPushMoveTimer = 0.0f;

    public static void RestHostComponentInfo()
    {
        m_fSyncPushMoveTimer = 0.0f;
    }
}
