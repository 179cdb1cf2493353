/*
 * Records memory figures, each labelled with a tag, into a shared static list, but only when the
 * debug build flag is set. OutputMemInfo draws each entry's tag and allocated size as a GUI label,
 * so it has to run inside an OnGUI pass.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MemInfoCheckHelper
{
    /// <summary>
    /// Byte counts are divided by this with integer division, giving whole mebibytes; for example,
    /// 3,500,000 bytes is stored as 3.
    /// </summary>
    public const int ratio = 1048576;
    public static List<MemInfo> m_memInfoList = new List<MemInfo>();

    public static void InitChecker()
    {
    }

    public static void CheckMemInfo(string tag)
    {
        if (UnityDebugHelper.DebugBuildFlag)
        {
            MemInfo info = new MemInfo();
            info.totalAllocSize = Profiler.GetTotalAllocatedMemory() / ratio;
            info.reservedSize = Profiler.GetTotalReservedMemory() / ratio;
            info.totalUnusedSize = Profiler.GetTotalUnusedReservedMemory() / ratio;
            info.tag = tag;
            m_memInfoList.Add(info);
        }
    }

    public static void OutputMemInfo()
    {
        if (UnityDebugHelper.DebugBuildFlag)
        {
            GUIStyle style = new GUIStyle();
            style.fontSize = 30;
            style.normal.textColor = Color.white;
            for (int i = 0; i < m_memInfoList.Count; i++)
            {
                string text = m_memInfoList[i].tag + ":" + m_memInfoList[i].totalAllocSize.ToString();
                // Each label is placed 40 pixels below the previous one, and the first label sits
                // at y = 0.
                GUI.Label(new Rect(100, 40 * i, 40, 40), text, style);
            }
        }
    }
}
