// Stand-in for NGUI (UI asset): UIRect, the base of widgets and panels (anchors, alpha, corners).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>One side's anchor: a target and a relative/absolute offset.</summary>
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;
        [System.NonSerialized] public UIRect rect;
        [System.NonSerialized] public Camera targetCam;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }
    }

    public enum AnchorUpdate
    {
        OnEnable,
        OnUpdate,
        OnStart,
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    protected GameObject mGo;
    protected Transform mTrans;
    protected UIRoot mRoot;
    protected UIRect mParent;
    protected bool mStarted = false;
    protected bool mChanged = true;
    protected bool mParentFound = false;

    [System.NonSerialized] public float finalAlpha = 1f;

    public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public Camera anchorCamera
    {
        get
        {
            UICamera cam = UICamera.FindCameraForLayer(cachedGameObject.layer);
            return cam != null ? cam.cachedCamera : NGUITools.FindCameraForLayer(cachedGameObject.layer);
        }
    }

    public bool isFullyAnchored { get { return leftAnchor.target && rightAnchor.target && topAnchor.target && bottomAnchor.target; } }
    public virtual bool isAnchoredHorizontally { get { return leftAnchor.target || rightAnchor.target; } }
    public virtual bool isAnchoredVertically { get { return bottomAnchor.target || topAnchor.target; } }
    public virtual bool canBeAnchored { get { return true; } }
    public bool isAnchored { get { return (leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target) && canBeAnchored; } }

    /// <summary>The nearest UIRect above this one (looked up each time: objects get reparented after creation).</summary>
    public UIRect parent
    {
        get
        {
            mParent = NGUITools.FindInParents<UIRect>(cachedTransform.parent);
            mParentFound = true;
            return mParent;
        }
    }

    public UIRoot root
    {
        get
        {
            // This stub searches for the root again on every call, starting at this transform;
            // NGUI caches the root and takes it from the parent rect when there is one.
            mRoot = NGUITools.FindInParents<UIRoot>(cachedTransform);
            return mRoot;
        }
    }

    public abstract float alpha { get; set; }
    public abstract Vector3[] localCorners { get; }
    public abstract Vector3[] worldCorners { get; }

    // Fills corners with the rectangle x0..x1, y0..y1: bottom left, top left, top right, bottom right.
    protected static Vector3[] SetCorners(Vector3[] corners, float x0, float y0, float x1, float y1)
    {
        corners[0] = new Vector3(x0, y0);
        corners[1] = new Vector3(x0, y1);
        corners[2] = new Vector3(x1, y1);
        corners[3] = new Vector3(x1, y0);
        return corners;
    }

    // The local corners placed in the world by this object's transform (a new array).
    protected Vector3[] LocalCornersInWorld()
    {
        Vector3[] lc = localCorners;
        Transform t = cachedTransform;
        Vector3[] wc = new Vector3[4];
        for (int i = 0; i < 4; ++i) wc[i] = t.TransformPoint(lc[i]);
        return wc;
    }

    /// <summary>Product of this rect's alpha and its parents' alpha.</summary>
    public abstract float CalculateFinalAlpha(int frameID);

    public virtual void Invalidate(bool includeChildren)
    {
        mChanged = true;
        if (includeChildren)
        {
            foreach (UIRect r in GetComponentsInChildren<UIRect>(true))
            {
                // Each child only gets its flag set here, so no child's Invalidate override runs;
                // NGUI calls Invalidate on each child rect instead.
                if (r != this) r.mChanged = true;
            }
        }
    }

    public virtual void ParentHasChanged()
    {
        mParentFound = false;
        mRoot = null;
    }

    public void ResetAnchors()
    {
        leftAnchor.rect = leftAnchor.target ? leftAnchor.target.GetComponent<UIRect>() : null;
        rightAnchor.rect = rightAnchor.target ? rightAnchor.target.GetComponent<UIRect>() : null;
        bottomAnchor.rect = bottomAnchor.target ? bottomAnchor.target.GetComponent<UIRect>() : null;
        topAnchor.rect = topAnchor.target ? topAnchor.target.GetComponent<UIRect>() : null;
    }

    public void UpdateAnchors()
    {
        // OnAnchor is called at once in this stub; NGUI first updates each anchor target's rect
        // for the current frame.
        if (isAnchored) OnAnchor();
    }

    public void SetAnchor(Transform t)
    {
        leftAnchor.target = t;
        rightAnchor.target = t;
        topAnchor.target = t;
        bottomAnchor.target = t;
        ResetAnchors();
    }

    protected virtual void Awake()
    {
        mGo = gameObject;
        mTrans = transform;
    }

    protected virtual void OnEnable()
    {
        mParentFound = false;
        if (updateAnchors == AnchorUpdate.OnEnable) UpdateAnchors();
        if (mStarted) OnInit();
    }

    protected virtual void OnInit()
    {
        mChanged = true;
        ResetAnchors();
    }

    protected virtual void OnDisable()
    {
    }

    protected void Start()
    {
        mStarted = true;
        OnInit();
        OnStart();
        if (updateAnchors == AnchorUpdate.OnStart) UpdateAnchors();
    }

    public void Update()
    {
        if (!mStarted) return;
        if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
        OnUpdate();
    }

    protected virtual void OnAnchor() { }
    protected virtual void OnStart() { }
    protected virtual void OnUpdate() { }
}
