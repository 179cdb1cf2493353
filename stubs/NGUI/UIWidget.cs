// Stand-in for NGUI (UI asset): UIWidget, a sized, coloured, depth-sorted rectangle (draws nothing here).
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public enum KeepAspectRatio
    {
        Free,
        BasedOnWidth,
        BasedOnHeight,
    }

    public delegate void OnDimensionsChanged();

    [HideInInspector][SerializeField] protected Color mColor = Color.white;
    [HideInInspector][SerializeField] protected Pivot mPivot = Pivot.Center;
    [HideInInspector][SerializeField] protected int mWidth = 100;
    [HideInInspector][SerializeField] protected int mHeight = 100;
    [HideInInspector][SerializeField] protected int mDepth = 0;

    public OnDimensionsChanged onChange;
    public bool autoResizeBoxCollider = false;
    public bool hideIfOffScreen = false;
    public KeepAspectRatio keepAspectRatio = KeepAspectRatio.Free;
    public float aspectRatio = 1f;

    [System.NonSerialized] public UIPanel panel;
    [System.NonSerialized] public UIGeometry geometry = new UIGeometry();
    [System.NonSerialized] public bool fillGeometry = true;
    [System.NonSerialized] public UIDrawCall drawCall;

    protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);
    protected bool mIsVisible = true;
    protected Vector3[] mCorners = new Vector3[4];

    public UIWidget() { }

    /// <summary>Project member: the 3D model shown by this widget (UIParticle, UISepLayer).</summary>
    public virtual GameObject modelGameObject { get { return null; } set { } }

    /// <summary>Project member: whether the model's layer may be changed to the UI layer.</summary>
    public virtual bool IsLayerChanglable { get { return false; } }

    public Vector4 drawRegion
    {
        get { return mDrawRegion; }
        set
        {
            if (mDrawRegion != value)
            {
                mDrawRegion = value;
                if (keepAspectRatio != KeepAspectRatio.Free) SetDirty();
                MarkAsChanged();
            }
        }
    }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }

    public int width
    {
        get { return mWidth; }
        set
        {
            int min = minWidth;
            if (value < min) value = min;
            // Sets the size directly even on an anchored widget. NGUI instead shifts the anchor
            // offsets of a widget anchored on this axis.
            if (mWidth != value && keepAspectRatio != KeepAspectRatio.BasedOnHeight)
            {
                mWidth = value;
                if (keepAspectRatio == KeepAspectRatio.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
                DimensionsChanged();
            }
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            int min = minHeight;
            if (value < min) value = min;
            if (mHeight != value && keepAspectRatio != KeepAspectRatio.BasedOnWidth)
            {
                mHeight = value;
                if (keepAspectRatio == KeepAspectRatio.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
                DimensionsChanged();
            }
        }
    }

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor != value)
            {
                bool alphaChange = (mColor.a != value.a);
                mColor = value;
                Invalidate(alphaChange);
            }
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            if (mColor.a != value)
            {
                mColor.a = value;
                Invalidate(true);
            }
        }
    }

    public bool isVisible { get { return mIsVisible && finalAlpha > 0.001f && enabled && cachedGameObject.activeInHierarchy; } }

    public bool hasVertices { get { return geometry != null && geometry.hasVertices; } }

    public Pivot rawPivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot != value)
            {
                mPivot = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>Changing the pivot keeps the widget where it is on screen.</summary>
    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot != value)
            {
                Vector3 before = worldCorners[0];
                mPivot = value;
                mChanged = true;
                Vector3 after = worldCorners[0];
                Transform t = cachedTransform;
                Vector3 pos = t.position;
                float z = t.localPosition.z;
                pos.x += (before.x - after.x);
                pos.y += (before.y - after.y);
                t.position = pos;
                pos = t.localPosition;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                pos.z = z;
                t.localPosition = pos;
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
                if (panel != null) panel.SortWidgets();
            }
        }
    }

    /// <summary>Depth used for raycasts: the panel's depth ranks above the widget's own.</summary>
    public int raycastDepth
    {
        get
        {
            if (panel == null) CreatePanel();
            return (panel != null) ? mDepth + panel.depth * 1000 : mDepth;
        }
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return SetCorners(mCorners, x0, y0, x1, y1);
        }
    }

    public virtual Vector2 localSize
    {
        get
        {
            Vector3[] cr = localCorners;
            return cr[2] - cr[0];
        }
    }

    public Vector3 localCenter
    {
        get
        {
            Vector3[] cr = localCorners;
            return Vector3.Lerp(cr[0], cr[2], 0.5f);
        }
    }

    public override Vector3[] worldCorners
    {
        get { return LocalCornersInWorld(); }
    }

    public Vector3 worldCenter { get { return cachedTransform.TransformPoint(localCenter); } }

    public virtual Vector4 drawingDimensions
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector4(
                mDrawRegion.x == 0f ? x0 : Mathf.Lerp(x0, x1, mDrawRegion.x),
                mDrawRegion.y == 0f ? y0 : Mathf.Lerp(y0, y1, mDrawRegion.y),
                mDrawRegion.z == 1f ? x1 : Mathf.Lerp(x0, x1, mDrawRegion.z),
                mDrawRegion.w == 1f ? y1 : Mathf.Lerp(y0, y1, mDrawRegion.w));
        }
    }

    protected Material mMat;
    protected Texture mTex;
    protected Shader mShader;

    public virtual Material material
    {
        get { return mMat; }
        set
        {
            if (mMat != value)
            {
                RemoveFromPanel();
                mMat = value;
                MarkAsChanged();
            }
        }
    }

    public virtual Texture mainTexture
    {
        get
        {
            Material mat = material;
            return (mat != null) ? mat.mainTexture : null;
        }
        // Ignores the assigned value. NGUI's base UIWidget throws NotImplementedException from
        // this setter.
        set { }
    }

    public virtual Shader shader
    {
        get
        {
            Material mat = material;
            return (mat != null) ? mat.shader : null;
        }
        set { }
    }

    public Vector2 relativeSize { get { return Vector2.one; } }

    /// <summary>
    /// Counts only a 3D BoxCollider. NGUI also accepts a BoxCollider2D.
    /// </summary>
    public bool hasBoxCollider { get { return GetComponent<BoxCollider>() != null; } }

    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }
    public virtual Vector4 border { get { return Vector4.zero; } set { } }

    public void SetDimensions(int w, int h)
    {
        if (mWidth != w || mHeight != h)
        {
            mWidth = w;
            mHeight = h;
            if (keepAspectRatio == KeepAspectRatio.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
            else if (keepAspectRatio == KeepAspectRatio.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
            DimensionsChanged();
        }
    }

    protected void DimensionsChanged()
    {
        if (autoResizeBoxCollider) ResizeCollider();
        MarkAsChanged();
        if (onChange != null) onChange();
    }

    /// <summary>Places the widget so that its rectangle spans (x, y, w, h) in parent space.</summary>
    public void SetRect(float x, float y, float width, float height)
    {
        Vector2 po = pivotOffset;
        float fx = Mathf.Lerp(x, x + width, po.x);
        float fy = Mathf.Lerp(y, y + height, po.y);
        int finalWidth = Mathf.FloorToInt(width + 0.5f);
        int finalHeight = Mathf.FloorToInt(height + 0.5f);
        if (po.x == 0.5f) finalWidth = ((finalWidth >> 1) << 1);
        if (po.y == 0.5f) finalHeight = ((finalHeight >> 1) << 1);
        Transform t = cachedTransform;
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Floor(fx + 0.5f);
        pos.y = Mathf.Floor(fy + 0.5f);
        if (finalWidth < minWidth) finalWidth = minWidth;
        if (finalHeight < minHeight) finalHeight = minHeight;
        t.localPosition = pos;
        this.width = finalWidth;
        this.height = finalHeight;
    }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector4 dr = drawingDimensions;
        box.center = new Vector3((dr.x + dr.z) * 0.5f, (dr.y + dr.w) * 0.5f, box.center.z);
        box.size = new Vector3(dr.z - dr.x, dr.w - dr.y, box.size.z);
    }

    public Bounds CalculateBounds() { return CalculateBounds(null); }

    /// <summary>Bounds of the widget's corners in relativeParent's space (own space when null).</summary>
    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector3[] cr = localCorners;
        if (relativeParent == null)
        {
            Bounds b0 = new Bounds(cr[0], Vector3.zero);
            for (int i = 1; i < 4; ++i) b0.Encapsulate(cr[i]);
            return b0;
        }
        Matrix4x4 toLocal = relativeParent.worldToLocalMatrix;
        Transform t = cachedTransform;
        Bounds b = new Bounds(toLocal.MultiplyPoint3x4(t.TransformPoint(cr[0])), Vector3.zero);
        for (int i = 1; i < 4; ++i) b.Encapsulate(toLocal.MultiplyPoint3x4(t.TransformPoint(cr[i])));
        return b;
    }

    /// <summary>
    /// Only sets the changed flag. NGUI marks the widget's draw call dirty, or looks for a panel
    /// when there is no draw call and the widget has visible vertices.
    /// </summary>
    public void SetDirty()
    {
        mChanged = true;
    }

    /// <summary>
    /// Only sets the changed flag. NGUI also marks the draw call dirty and checks the layer when
    /// the widget is active and has a panel.
    /// </summary>
    public virtual void MarkAsChanged()
    {
        mChanged = true;
    }

    /// <summary>
    /// Ignores frameID and recomputes on every call, using no visibility test. NGUI caches the
    /// result once per frame id and gives zero alpha to a widget that is not visible.
    /// </summary>
    public override float CalculateFinalAlpha(int frameID)
    {
        UIRect pt = parent;
        finalAlpha = (pt != null) ? pt.CalculateFinalAlpha(frameID) * mColor.a : mColor.a;
        return finalAlpha;
    }

    /// <summary>
    /// Recomputes final alpha for this widget and, with includeChildren, for every UIRect below it.
    /// Unlike NGUI, it does not update visibility against the panel.
    /// </summary>
    public override void Invalidate(bool includeChildren)
    {
        mChanged = true;
        CalculateFinalAlpha(Time.frameCount);
        if (includeChildren)
        {
            foreach (UIRect r in GetComponentsInChildren<UIRect>(true))
            {
                if (r != this) r.CalculateFinalAlpha(Time.frameCount);
            }
        }
    }

    /// <summary>Finds (or creates) the panel above this widget and registers with it.</summary>
    public UIPanel CreatePanel()
    {
        // After registering, this stub only recomputes alpha. NGUI also calls CheckLayer and
        // Invalidate(true) here.
        if (mStarted && panel == null && enabled && NGUITools.GetActive(gameObject))
        {
            panel = UIPanel.Find(cachedTransform, true, cachedGameObject.layer);
            if (panel != null)
            {
                mParentFound = false;
                panel.AddWidget(this);
                CalculateFinalAlpha(Time.frameCount);
            }
        }
        return panel;
    }

    public void RemoveFromPanel()
    {
        if (panel != null)
        {
            panel.RemoveWidget(this);
            panel = null;
        }
        drawCall = null;
    }

    public void CheckLayer()
    {
        if (panel != null && panel.gameObject.layer != gameObject.layer) gameObject.layer = panel.gameObject.layer;
    }

    public override void ParentHasChanged()
    {
        base.ParentHasChanged();
        if (panel != null)
        {
            UIPanel p = UIPanel.Find(cachedTransform, true, cachedGameObject.layer);
            if (panel != p)
            {
                RemoveFromPanel();
                CreatePanel();
            }
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = cachedTransform.localPosition;
        pos.z = Mathf.Round(pos.z);
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        cachedTransform.localPosition = pos;
        Vector3 ls = cachedTransform.localScale;
        cachedTransform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnInit()
    {
        base.OnInit();
        RemoveFromPanel();
        CreatePanel();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        RemoveFromPanel();
        base.OnDisable();
    }

    protected virtual void OnDestroy()
    {
        RemoveFromPanel();
    }

    /// <summary>
    /// Only clamps the size to the minimums. NGUI's UIWidget also resizes the collider and, in the
    /// editor, re-registers the widget with its panel.
    /// </summary>
    protected virtual void OnValidate()
    {
        if (mWidth < minWidth) mWidth = minWidth;
        if (mHeight < minHeight) mHeight = minHeight;
    }

    protected override void OnStart()
    {
        CreatePanel();
    }

    protected override void OnUpdate()
    {
        if (panel == null) CreatePanel();
    }

    /// <summary>Applies the side anchors to the widget's rectangle.</summary>
    protected override void OnAnchor()
    {
        Transform t = cachedTransform;
        Transform parentT = t.parent;
        Vector3 pos = t.localPosition;
        Vector2 pvt = pivotOffset;
        float lt = pos.x - pvt.x * mWidth;
        float bt = pos.y - pvt.y * mHeight;
        float rt = lt + mWidth;
        float tt = bt + mHeight;

        if (leftAnchor.target) lt = AnchorValue(leftAnchor, parentT, true);
        if (rightAnchor.target) rt = AnchorValue(rightAnchor, parentT, true);
        if (bottomAnchor.target) bt = AnchorValue(bottomAnchor, parentT, false);
        if (topAnchor.target) tt = AnchorValue(topAnchor, parentT, false);

        Vector3 newPos = new Vector3(Mathf.Lerp(lt, rt, pvt.x), Mathf.Lerp(bt, tt, pvt.y), pos.z);
        int w = Mathf.FloorToInt(rt - lt + 0.5f);
        int h = Mathf.FloorToInt(tt - bt + 0.5f);
        if (w < minWidth) w = minWidth;
        if (h < minHeight) h = minHeight;
        if (Vector3.SqrMagnitude(pos - newPos) > 0.001f) t.localPosition = newPos;
        if (mWidth != w || mHeight != h)
        {
            mWidth = w;
            mHeight = h;
            DimensionsChanged();
        }
    }

    static float AnchorValue(AnchorPoint ap, Transform parentT, bool horizontal)
    {
        UIRect r = ap.target.GetComponent<UIRect>();
        Vector3[] sides;
        if (r != null) sides = r.worldCorners;
        else sides = new Vector3[] { ap.target.position, ap.target.position, ap.target.position, ap.target.position };
        if (parentT != null)
        {
            for (int i = 0; i < 4; ++i) sides[i] = parentT.InverseTransformPoint(sides[i]);
        }
        float v = horizontal ? Mathf.Lerp(sides[0].x, sides[2].x, ap.relative) : Mathf.Lerp(sides[0].y, sides[2].y, ap.relative);
        return v + ap.absolute;
    }
}
