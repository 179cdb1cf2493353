// Stand-in for NGUI (UI asset): UIDrawCall, the batch a panel would draw; here only its clipping modes and pools.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        TextureMask = 1,
        SoftClip = 3,
        ConstrainButDontClip = 4,
    }

    static BetterList<UIDrawCall> mActiveList = new BetterList<UIDrawCall>();
    static BetterList<UIDrawCall> mInactiveList = new BetterList<UIDrawCall>();

    public static BetterList<UIDrawCall> activeList { get { return mActiveList; } }
    public static BetterList<UIDrawCall> inactiveList { get { return mInactiveList; } }

    [System.NonSerialized] public int widgetCount = 0;
    [System.NonSerialized] public int depthStart = int.MaxValue;
    [System.NonSerialized] public int depthEnd = int.MinValue;
    [System.NonSerialized] public UIPanel manager;
    [System.NonSerialized] public UIPanel panel;
    [System.NonSerialized] public bool alwaysOnScreen = false;
    [System.NonSerialized] public bool isDirty = false;

    public int renderQueue = 3000;
    public Material baseMaterial;
    public Texture mainTexture;
    public Shader shader;

    /// <summary>Destroys every pooled draw call object.</summary>
    public static void ReleaseAll()
    {
        ClearAll();
        ReleaseInactive();
    }

    public static void ClearAll()
    {
        for (int i = mActiveList.size; i > 0;)
        {
            UIDrawCall dc = mActiveList[--i];
            if (dc) NGUITools.SetActive(dc.gameObject, false);
            mInactiveList.Add(dc);
        }
        mActiveList.Clear();
    }

    public static void ReleaseInactive()
    {
        for (int i = mInactiveList.size; i > 0;)
        {
            UIDrawCall dc = mInactiveList[--i];
            mInactiveList.RemoveAt(i);
            if (dc) NGUITools.DestroyImmediate(dc.gameObject);
        }
    }

    /// <summary>Project overload: releases the pooled draw calls; the flag is kept by the caller's contract
    /// (a non-zero value also clears the active ones first).</summary>
    public static void ReleaseInactive(int flag)
    {
        if (flag != 0) ClearAll();
        ReleaseInactive();
    }

    public static int Count(UIPanel panel)
    {
        int count = 0;
        for (int i = 0; i < mActiveList.size; ++i)
            if (mActiveList[i].manager == panel) ++count;
        return count;
    }
}
