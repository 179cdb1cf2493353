// Stand-in for NGUI (UI asset): UIPanel, a widget container with depth, alpha and an optional clip rectangle (project getClipRect/RectCross included).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public static List<UIPanel> list = new List<UIPanel>();

    public delegate void OnGeometryUpdated();
    public delegate void OnClippingMoved(UIPanel panel);

    public enum RenderQueue
    {
        Automatic,
        StartAt,
        Explicit,
    }

    public OnGeometryUpdated onGeometryUpdated;
    public bool showInPanelTool = true;
    public bool generateNormals = false;
    public bool widgetsAreStatic = false;
    public bool cullWhileDragging = true;
    public bool alwaysOnScreen = false;
    public bool anchorOffset = false;
    public bool softBorderPadding = true;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;

    [System.NonSerialized] public List<UIWidget> widgets = new List<UIWidget>();
    [System.NonSerialized] public List<UIDrawCall> drawCalls = new List<UIDrawCall>();
    [System.NonSerialized] public Matrix4x4 worldToLocal = Matrix4x4.identity;
    [System.NonSerialized] public Vector4 drawCallClipRange = new Vector4(0f, 0f, 1f, 1f);
    public OnClippingMoved onClipMove;

    [HideInInspector][SerializeField] float mAlpha = 1f;
    [HideInInspector][SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [HideInInspector][SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [HideInInspector][SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [HideInInspector][SerializeField] int mDepth = 0;
    [HideInInspector][SerializeField] int mSortingOrder = 0;
    [HideInInspector][SerializeField] Vector2 mClipOffset = Vector2.zero;

    bool mRebuild = false;
    bool mResized = false;
    UIPanel mParentPanel = null;
    Vector3[] mCorners = new Vector3[4];

    public static int nextUnusedDepth
    {
        get
        {
            int highest = int.MinValue;
            for (int i = 0, imax = list.Count; i < imax; ++i) highest = Mathf.Max(highest, list[i].depth);
            return (highest == int.MinValue) ? 0 : highest + 1;
        }
    }

    public override bool canBeAnchored { get { return mClipping != UIDrawCall.Clipping.None; } }

    public override float alpha
    {
        get { return mAlpha; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mAlpha != val)
            {
                mAlpha = val;
                SetDirty();
            }
        }
    }

    public int depth
    {
        get { return mDepth; }
        set
        {
            if (mDepth != value)
            {
                mDepth = value;
                list.Sort(CompareFunc);
            }
        }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set { if (mSortingOrder != value) { mSortingOrder = value; } }
    }

    public static int CompareFunc(UIPanel a, UIPanel b)
    {
        if (a != b && a != null && b != null)
        {
            if (a.mDepth < b.mDepth) return -1;
            if (a.mDepth > b.mDepth) return 1;
            return (a.GetInstanceID() < b.GetInstanceID()) ? -1 : 1;
        }
        return 0;
    }

    public float width { get { return GetViewSize().x; } }
    public float height { get { return GetViewSize().y; } }

    /// <summary>
    /// These are fixed values here. NGUI works out halfPixelOffset from the platform, and sets
    /// usedForUI from whether the panel's camera is orthographic.
    /// </summary>
    public bool halfPixelOffset { get { return false; } }
    public bool usedForUI { get { return true; } }

    public Vector3 drawCallOffset { get { return Vector3.zero; } }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set
        {
            if (mClipping != value)
            {
                mResized = true;
                mClipping = value;
                InvalidateClipping();
            }
        }
    }

    public UIPanel parentPanel { get { FindParent(); return mParentPanel; } }

    public int clipCount
    {
        get
        {
            int count = 0;
            UIPanel p = this;
            while (p != null)
            {
                if (p.mClipping == UIDrawCall.Clipping.SoftClip || p.mClipping == UIDrawCall.Clipping.TextureMask) ++count;
                p = p.parentPanel;
            }
            return count;
        }
    }

    public bool hasClipping { get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; } }

    public bool hasCumulativeClipping { get { return clipCount != 0; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (Mathf.Abs(mClipOffset.x - value.x) > 0.001f || Mathf.Abs(mClipOffset.y - value.y) > 0.001f)
            {
                mClipOffset = value;
                InvalidateClipping();
                if (onClipMove != null) onClipMove(this);
            }
        }
    }

    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set
        {
            if (Mathf.Abs(mClipRange.x - value.x) > 0.001f || Mathf.Abs(mClipRange.y - value.y) > 0.001f ||
                Mathf.Abs(mClipRange.z - value.z) > 0.001f || Mathf.Abs(mClipRange.w - value.w) > 0.001f)
            {
                mResized = true;
                mClipRange = value;
                InvalidateClipping();
                if (onClipMove != null) onClipMove(this);
            }
        }
    }

    /// <summary>Clip rectangle (centre x, centre y, width, height) including the clip offset.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (mClipping != UIDrawCall.Clipping.None)
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
            return new Vector4(0f, 0f, size.x, size.y);
        }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { if (mClipSoftness != value) { mClipSoftness = value; } }
    }

    public override Vector3[] localCorners
    {
        get
        {
            // Without clipping, the corners are a box the size of the screen, centred on the
            // panel. A 1280 by 720 view with no root adjustment gives -640,-360 to 640,360. NGUI
            // takes the corners of the panel's camera view instead.
            if (mClipping == UIDrawCall.Clipping.None)
            {
                Vector2 size = GetViewSize();
                float x0 = -0.5f * size.x;
                float y0 = -0.5f * size.y;
                float x1 = x0 + size.x;
                float y1 = y0 + size.y;
                SetCorners(mCorners, x0, y0, x1, y1);
            }
            else
            {
                float x0 = mClipOffset.x + mClipRange.x - 0.5f * mClipRange.z;
                float y0 = mClipOffset.y + mClipRange.y - 0.5f * mClipRange.w;
                float x1 = x0 + mClipRange.z;
                float y1 = y0 + mClipRange.w;
                SetCorners(mCorners, x0, y0, x1, y1);
            }
            return mCorners;
        }
    }

    public override Vector3[] worldCorners
    {
        get { return LocalCornersInWorld(); }
    }

    /// <summary>Project member: world corners of the area this panel (and its clipped parents) shows; null when nothing clips.</summary>
    public Vector3[] getClipRect()
    {
        Vector3[] result = null;
        UIPanel p = this;
        while (p != null)
        {
            if (p.mClipping != UIDrawCall.Clipping.None)
            {
                Vector3[] wc = p.worldCorners;
                result = (result == null) ? wc : RectCross(result, wc);
            }
            p = p.parentPanel;
        }
        return result;
    }

    /// <summary>Project member: the part of rect (4 corners: bottom-left, top-left, top-right, bottom-right) inside clip.</summary>
    public static Vector3[] RectCross(Vector3[] rect, Vector3[] clip)
    {
        if (rect == null) return clip;
        if (clip == null) return rect;
        float x0 = Mathf.Max(Mathf.Min(rect[0].x, rect[2].x), Mathf.Min(clip[0].x, clip[2].x));
        float x1 = Mathf.Min(Mathf.Max(rect[0].x, rect[2].x), Mathf.Max(clip[0].x, clip[2].x));
        float y0 = Mathf.Max(Mathf.Min(rect[0].y, rect[2].y), Mathf.Min(clip[0].y, clip[2].y));
        float y1 = Mathf.Min(Mathf.Max(rect[0].y, rect[2].y), Mathf.Max(clip[0].y, clip[2].y));
        if (x1 < x0) x1 = x0;
        if (y1 < y0) y1 = y0;
        float z = rect[0].z;
        return new Vector3[]
        {
            new Vector3(x0, y0, z),
            new Vector3(x0, y1, z),
            new Vector3(x1, y1, z),
            new Vector3(x1, y0, z),
        };
    }

    /// <summary>Size of the visible area: the clip size when clipped, else the screen in UIRoot units.</summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        Vector2 size = NGUITools.screenSize;
        UIRoot rt = root;
        if (rt != null) size *= rt.pixelSizeAdjustment;
        return size;
    }

    public Vector3[] GetSides(Transform relativeTo)
    {
        Vector3[] wc = worldCorners;
        Vector3[] sides = new Vector3[4];
        sides[0] = Vector3.Lerp(wc[0], wc[1], 0.5f);
        sides[1] = Vector3.Lerp(wc[1], wc[2], 0.5f);
        sides[2] = Vector3.Lerp(wc[2], wc[3], 0.5f);
        sides[3] = Vector3.Lerp(wc[3], wc[0], 0.5f);
        if (relativeTo != null)
        {
            for (int i = 0; i < 4; ++i) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
        }
        return sides;
    }

    public override void Invalidate(bool includeChildren)
    {
        mAlphaFrameID = -1;
        base.Invalidate(includeChildren);
    }

    int mAlphaFrameID = -1;

    public override float CalculateFinalAlpha(int frameID)
    {
        UIRect pt = parent;
        // finalAlpha is recomputed on every call, all the way up the parents. mAlphaFrameID is
        // stored but never checked, whereas NGUI reuses the value already worked out for the same
        // frame.
        finalAlpha = (pt != null) ? pt.CalculateFinalAlpha(frameID) * mAlpha : mAlpha;
        mAlphaFrameID = frameID;
        return finalAlpha;
    }

    /// <summary>Recomputes finalAlpha of this panel and of every rect below it.</summary>
    public void SetDirty()
    {
        CalculateFinalAlpha(Time.frameCount);
        foreach (UIRect r in GetComponentsInChildren<UIRect>(true))
        {
            if (r != this) r.CalculateFinalAlpha(Time.frameCount);
        }
        mRebuild = true;
    }

    void InvalidateClipping()
    {
        mRebuild = true;
        foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true))
        {
            if (p != this) p.mRebuild = true;
        }
    }

    /// <summary>Whether the world position lies inside the clip area (always true when not clipped).</summary>
    public bool IsVisible(Vector3 worldPos)
    {
        if (mAlpha < 0.001f) return false;
        if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
        Vector3[] wc = worldCorners;
        if (worldPos.x < wc[0].x) return false;
        if (worldPos.x > wc[2].x) return false;
        if (worldPos.y < wc[0].y) return false;
        if (worldPos.y > wc[2].y) return false;
        return true;
    }

    public bool IsVisible(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
        Vector3[] wc = worldCorners;
        float minX = Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x));
        float maxX = Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x));
        float minY = Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y));
        float maxY = Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y));
        if (maxX < wc[0].x) return false;
        if (maxY < wc[0].y) return false;
        if (minX > wc[2].x) return false;
        if (minY > wc[2].y) return false;
        return true;
    }

    public bool IsVisible(UIWidget w)
    {
        UIPanel p = this;
        Vector3[] corners = null;
        while (p != null)
        {
            if ((p.mClipping == UIDrawCall.Clipping.None || p.mClipping == UIDrawCall.Clipping.ConstrainButDontClip) && !w.hideIfOffScreen)
            {
                p = p.parentPanel;
                continue;
            }
            if (corners == null) corners = w.worldCorners;
            if (!p.IsVisible(corners[0], corners[1], corners[2], corners[3])) return false;
            p = p.parentPanel;
        }
        return true;
    }

    public bool Affects(UIWidget w)
    {
        if (w == null) return false;
        UIPanel expected = w.panel;
        if (expected == null) return false;
        UIPanel p = this;
        while (p != null)
        {
            if (p == expected) return true;
            if (!p.hasCumulativeClipping) return false;
            p = p.parentPanel;
        }
        return false;
    }

    public void RebuildAllDrawCalls() { mRebuild = true; }

    public void Refresh()
    {
        mRebuild = true;
        if (widgets.Count > 0) widgets[0].MarkAsChanged();
    }

    public void SortWidgets()
    {
        widgets.Sort(delegate (UIWidget a, UIWidget b) { return a.depth.CompareTo(b.depth); });
    }

    public void AddWidget(UIWidget w)
    {
        if (w == null || widgets.Contains(w)) return;
        widgets.Add(w);
        SortWidgets();
        mRebuild = true;
    }

    public void RemoveWidget(UIWidget w)
    {
        if (widgets.Remove(w)) mRebuild = true;
    }

    /// <summary>The offset that moves the target bounds inside the clip area.</summary>
    public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float offsetX = cr.z * 0.5f;
        float offsetY = cr.w * 0.5f;
        Vector2 minRect = new Vector2(min.x, min.y);
        Vector2 maxRect = new Vector2(max.x, max.y);
        Vector2 minArea = new Vector2(cr.x - offsetX, cr.y - offsetY);
        Vector2 maxArea = new Vector2(cr.x + offsetX, cr.y + offsetY);
        if (softBorderPadding && clipping == UIDrawCall.Clipping.SoftClip)
        {
            minArea.x += mClipSoftness.x;
            minArea.y += mClipSoftness.y;
            maxArea.x -= mClipSoftness.x;
            maxArea.y -= mClipSoftness.y;
        }
        return NGUIMath.ConstrainRect(minRect, maxRect, minArea, maxArea);
    }

    public bool ConstrainTargetToBounds(Transform target, ref Bounds targetBounds, bool immediate)
    {
        Vector3 min = targetBounds.min;
        Vector3 max = targetBounds.max;
        float ps = 1f;
        if (mClipping == UIDrawCall.Clipping.None)
        {
            UIRoot rt = root;
            if (rt != null) ps = rt.pixelSizeAdjustment;
        }
        if (ps != 1f)
        {
            min /= ps;
            max /= ps;
        }
        Vector3 offset = CalculateConstrainOffset(min, max) * ps;
        if (offset.sqrMagnitude > 0f)
        {
            if (immediate)
            {
                target.localPosition += offset;
                targetBounds.center += offset;
                SpringPosition sp = target.GetComponent<SpringPosition>();
                if (sp != null) sp.enabled = false;
            }
            else
            {
                SpringPosition sp = SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
                sp.ignoreTimeScale = true;
                sp.worldSpace = false;
            }
            return true;
        }
        return false;
    }

    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
        return ConstrainTargetToBounds(target, ref bounds, immediate);
    }

    /// <summary>The panel at or above trans.</summary>
    public static UIPanel Find(Transform trans) { return Find(trans, false, -1); }

    public static UIPanel Find(Transform trans, bool createIfMissing) { return Find(trans, createIfMissing, -1); }

    /// <summary>The panel at or above trans; with createIfMissing a panel is added to the top object.</summary>
    public static UIPanel Find(Transform trans, bool createIfMissing, int layer)
    {
        if (trans == null) return null;
        Transform t = trans;
        Transform top = trans;
        while (t != null)
        {
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null) return p;
            top = t;
            t = t.parent;
        }
        // When no panel is found, this stub adds a bare UIPanel to the topmost object, where NGUI
        // creates a new UI root with a camera through NGUITools.CreateUI.
        if (createIfMissing)
        {
            UIPanel p = top.gameObject.AddComponent<UIPanel>();
            if (layer >= 0) top.gameObject.layer = layer;
            return p;
        }
        return null;
    }

    void FindParent()
    {
        Transform parentT = cachedTransform.parent;
        mParentPanel = (parentT != null) ? NGUITools.FindInParents<UIPanel>(parentT.gameObject) : null;
    }

    public override void ParentHasChanged()
    {
        base.ParentHasChanged();
        FindParent();
    }

    protected override void Awake()
    {
        base.Awake();
        FindParent();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (!list.Contains(this))
        {
            list.Add(this);
            list.Sort(CompareFunc);
        }
        FindParent();
        CalculateFinalAlpha(Time.frameCount);
    }

    protected override void OnInit()
    {
        base.OnInit();
        FindParent();
        mRebuild = true;
    }

    protected override void OnDisable()
    {
        list.Remove(this);
        base.OnDisable();
    }

    protected override void OnStart()
    {
        FindParent();
    }

    protected void LateUpdate()
    {
        // Only the flags are cleared here, and no draw calls are filled or rendered. NGUI's panels
        // rebuild their draw calls during LateUpdate when widgets have changed.
        mResized = false;
        mRebuild = false;
    }

    public void SetRect(float x, float y, float width, float height)
    {
        int w = Mathf.FloorToInt(width + 0.5f);
        int h = Mathf.FloorToInt(height + 0.5f);
        w = ((w >> 1) << 1);
        h = ((h >> 1) << 1);
        Transform t = cachedTransform;
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Floor(x + 0.5f);
        pos.y = Mathf.Floor(y + 0.5f);
        if (w < 2) w = 2;
        if (h < 2) h = 2;
        baseClipRegion = new Vector4(pos.x, pos.y, w, h);
    }
}
