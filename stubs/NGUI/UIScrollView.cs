// Stand-in for NGUI (UI asset): UIScrollView, moves a clipped panel's content by drags, momentum and springs
// (project members horizontalTip*/verticalTip*, DragToMakeVisible, stopScroll included).
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public static BetterList<UIScrollView> list = new BetterList<UIScrollView>();

    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
        WhenDragging,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits = false;
    public bool smoothDragStart = true;
    public bool iOSDragEmulation = true;
    public float scrollWheelFactor = 0.25f;
    public float momentumAmount = 35f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    /// <summary>Project members: markers shown while there is more content past that edge.</summary>
    public GameObject verticalTipTop;
    public GameObject verticalTipBottom;
    public GameObject horizontalTipLeft;
    public GameObject horizontalTipRight;

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;

    [System.NonSerialized] public UICenterOnChild centerOnChild = null;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected Vector3 mMomentum = Vector3.zero;
    protected float mScroll = 0f;
    protected Bounds mBounds;
    protected bool mCalculatedBounds = false;
    protected bool mShouldMove = false;
    protected bool mIgnoreCallbacks = false;
    protected int mDragID = -10;
    protected bool mDragStarted = false;
    protected bool mPressed = false;

    public UIPanel panel { get { return mPanel; } }

    public bool isDragging { get { return mPressed && mDragStarted; } }

    /// <summary>Bounds of the content widgets in the panel's space.</summary>
    public virtual Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mTrans = transform;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
            }
            return mBounds;
        }
    }

    public bool canMoveHorizontally
    {
        get
        {
            return movement == Movement.Horizontal || movement == Movement.Unrestricted ||
                (movement == Movement.Custom && customMovement.x != 0f);
        }
    }

    public bool canMoveVertically
    {
        get
        {
            return movement == Movement.Vertical || movement == Movement.Unrestricted ||
                (movement == Movement.Custom && customMovement.y != 0f);
        }
    }

    public virtual bool shouldMoveHorizontally
    {
        get
        {
            float size = bounds.size.x;
            if (mPanel.clipping == UIDrawCall.Clipping.SoftClip) size += mPanel.clipSoftness.x * 2f;
            return Mathf.RoundToInt(size - mPanel.width) > 0;
        }
    }

    public virtual bool shouldMoveVertically
    {
        get
        {
            float size = bounds.size.y;
            if (mPanel.clipping == UIDrawCall.Clipping.SoftClip) size += mPanel.clipSoftness.y * 2f;
            return Mathf.RoundToInt(size - mPanel.height) > 0;
        }
    }

    protected virtual bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            Vector4 clip = mPanel.finalClipRegion;
            Bounds b = bounds;
            float hx = (clip.z == 0f) ? Screen.width : clip.z * 0.5f;
            float hy = (clip.w == 0f) ? Screen.height : clip.w * 0.5f;
            if (canMoveHorizontally)
            {
                if (b.min.x < clip.x - hx) return true;
                if (b.max.x > clip.x + hx) return true;
            }
            if (canMoveVertically)
            {
                if (b.min.y < clip.y - hy) return true;
                if (b.max.y > clip.y + hy) return true;
            }
            return false;
        }
    }

    public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; mShouldMove = true; } }

    void Awake()
    {
        mTrans = transform;
        mPanel = GetComponent<UIPanel>();
        if (mPanel.clipping == UIDrawCall.Clipping.None) mPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void Start()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        mPanel.onClipMove += OnPanelClipMove;
        // Nothing here adds OnScrollBar to the scroll bars' onChange, so moving a bar does not
        // move the content in this stub; in NGUI, Start hooks OnScrollBar to each bar so that it
        // does.
        UpdateScrollbars(true);
    }

    void OnDisable()
    {
        list.Remove(this);
        mPressed = false;
    }

    void OnPanelClipMove(UIPanel p)
    {
        UpdateTips();
    }

    /// <summary>Springs the content back inside the panel when it was dragged past an edge.</summary>
    public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (mPanel == null) return false;
        Bounds b = bounds;
        Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal) constraint.x = 0f;
        if (!vertical) constraint.y = 0f;
        if (constraint.sqrMagnitude > 0.1f)
        {
            if (!instant && dragEffect == DragEffect.MomentumAndSpring)
            {
                Vector3 pos = mTrans.localPosition + constraint;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                SpringPanel.Begin(mPanel.gameObject, pos, 13f).strength = 8f;
            }
            else
            {
                MoveRelative(constraint);
                if (Mathf.Abs(constraint.x) > 0.01f) mMomentum.x = 0;
                if (Mathf.Abs(constraint.y) > 0.01f) mMomentum.y = 0;
                if (Mathf.Abs(constraint.z) > 0.01f) mMomentum.z = 0;
                mScroll = 0f;
            }
            return true;
        }
        return false;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    public void UpdateScrollbars() { UpdateScrollbars(true); }

    /// <summary>Sets the scroll bars (and the project's edge tips) from the content position.</summary>
    public virtual void UpdateScrollbars(bool recalculateBounds)
    {
        if (mPanel == null) return;
        if (recalculateBounds)
        {
            mCalculatedBounds = false;
            mShouldMove = shouldMove;
        }
        Bounds b = bounds;
        Vector2 bmin = b.min;
        Vector2 bmax = b.max;
        Vector4 clip = mPanel.finalClipRegion;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;

        if (horizontalScrollBar != null && bmax.x > bmin.x)
        {
            float contentMin = (clip.x - hx) - bmin.x;
            float contentMax = bmax.x - (clip.x + hx);
            float total = contentMin + contentMax;
            mIgnoreCallbacks = true;
            // Only the bar's value is set in this stub; NGUI also sets a UIScrollBar's barSize
            // from the ratio of view size to content size.
            if (total > 0f) horizontalScrollBar.value = Mathf.Clamp01(contentMin / total);
            mIgnoreCallbacks = false;
        }
        if (verticalScrollBar != null && bmax.y > bmin.y)
        {
            float contentMin = (clip.y - hy) - bmin.y;
            float contentMax = bmax.y - (clip.y + hy);
            float total = contentMin + contentMax;
            mIgnoreCallbacks = true;
            if (total > 0f) verticalScrollBar.value = Mathf.Clamp01(contentMax / total);
            mIgnoreCallbacks = false;
        }
        UpdateTips();
    }

    void UpdateTips()
    {
        if (mPanel == null) return;
        if (verticalTipTop == null && verticalTipBottom == null && horizontalTipLeft == null && horizontalTipRight == null) return;
        Bounds b = bounds;
        Vector4 clip = mPanel.finalClipRegion;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        const float eps = 1f;
        SetTip(horizontalTipLeft, canMoveHorizontally && b.min.x < clip.x - hx - eps);
        SetTip(horizontalTipRight, canMoveHorizontally && b.max.x > clip.x + hx + eps);
        SetTip(verticalTipBottom, canMoveVertically && b.min.y < clip.y - hy - eps);
        SetTip(verticalTipTop, canMoveVertically && b.max.y > clip.y + hy + eps);
    }

    static void SetTip(GameObject tip, bool show)
    {
        if (tip != null && tip.activeSelf != show) tip.SetActive(show);
    }

    /// <summary>Puts the content at the given normalized scroll amounts (0..1 per axis).</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;

        Vector4 clip = mPanel.finalClipRegion;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        float left = b.min.x + hx;
        float right = b.max.x - hx;
        float bottom = b.min.y + hy;
        float top = b.max.y - hy;
        if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= mPanel.clipSoftness.x;
            right += mPanel.clipSoftness.x;
            bottom -= mPanel.clipSoftness.y;
            top += mPanel.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);

        if (!updateScrollbars)
        {
            Vector3 pos = mTrans.localPosition;
            if (canMoveHorizontally) pos.x += clip.x - ox;
            if (canMoveVertically) pos.y += clip.y - oy;
            mTrans.localPosition = pos;
        }
        if (canMoveHorizontally) clip.x = ox;
        if (canMoveVertically) clip.y = oy;

        Vector4 cr = mPanel.baseClipRegion;
        mPanel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
        if (updateScrollbars) UpdateScrollbars(mDragID == -10);
    }

    public void InvalidateBounds() { mCalculatedBounds = false; }

    /// <summary>Moves the content back to where contentPivot puts it.</summary>
    [ContextMenu("Reset Clipping Position")]
    public void ResetPosition()
    {
        if (NGUITools.GetActive(this))
        {
            mCalculatedBounds = false;
            Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
            SetDragAmount(pv.x, 1f - pv.y, false);
            SetDragAmount(pv.x, 1f - pv.y, true);
        }
    }

    public void UpdatePosition()
    {
        if (!mIgnoreCallbacks && (horizontalScrollBar != null || verticalScrollBar != null))
        {
            mIgnoreCallbacks = true;
            mCalculatedBounds = false;
            Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
            float x = (horizontalScrollBar != null) ? horizontalScrollBar.value : pv.x;
            float y = (verticalScrollBar != null) ? verticalScrollBar.value : 1f - pv.y;
            SetDragAmount(x, y, false);
            UpdateScrollbars(true);
            mIgnoreCallbacks = false;
        }
    }

    public void OnScrollBar()
    {
        if (!mIgnoreCallbacks)
        {
            mIgnoreCallbacks = true;
            float x = (horizontalScrollBar != null) ? horizontalScrollBar.value : 0f;
            float y = (verticalScrollBar != null) ? verticalScrollBar.value : 0f;
            SetDragAmount(x, y, false);
            mIgnoreCallbacks = false;
        }
    }

    /// <summary>Moves the content by relative (panel space), shifting the clip offset the other way.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        mTrans.localPosition += relative;
        Vector2 co = mPanel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        mPanel.clipOffset = co;
        UpdateScrollbars(false);
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = mTrans.InverseTransformPoint(absolute);
        Vector3 b = mTrans.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    /// <summary>Project member: springs the content so that target is centred in the view.</summary>
    public void DragToMakeVisible(Transform target, float strength)
    {
        if (target == null || mPanel == null) return;
        Vector3[] corners = mPanel.worldCorners;
        Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
        Vector3 cp = mTrans.InverseTransformPoint(target.position);
        Vector3 cc = mTrans.InverseTransformPoint(panelCenter);
        Vector3 localOffset = cp - cc;
        if (!canMoveHorizontally) localOffset.x = 0f;
        if (!canMoveVertically) localOffset.y = 0f;
        localOffset.z = 0f;

        Bounds b = bounds;
        Vector4 clip = mPanel.finalClipRegion;
        Vector3 pos = mTrans.localPosition - localOffset;
        Vector2 newOffset = new Vector2(clip.x + localOffset.x, clip.y + localOffset.y);
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        if (canMoveHorizontally && b.size.x > clip.z)
        {
            float clamped = Mathf.Clamp(newOffset.x, b.min.x + hx, b.max.x - hx);
            pos.x += newOffset.x - clamped;
        }
        else pos.x = mTrans.localPosition.x;
        if (canMoveVertically && b.size.y > clip.w)
        {
            float clamped = Mathf.Clamp(newOffset.y, b.min.y + hy, b.max.y - hy);
            pos.y += newOffset.y - clamped;
        }
        else pos.y = mTrans.localPosition.y;

        mMomentum = Vector3.zero;
        mScroll = 0f;
        SpringPanel.Begin(mPanel.gameObject, pos, strength);
    }

    /// <summary>Project member: stops any drag momentum and running spring at once.</summary>
    public void stopScroll()
    {
        mMomentum = Vector3.zero;
        mScroll = 0f;
        mPressed = false;
        mDragStarted = false;
        DisableSpring();
    }

    /// <summary>A touch went down on (true) or up from (false) the content.</summary>
    public void Press(bool pressed)
    {
        if (UICamera.currentScheme == UICamera.ControlScheme.Controller) return;
        if (smoothDragStart && pressed)
        {
            mDragStarted = false;
        }
        if (enabled && NGUITools.GetActive(gameObject))
        {
            if (!pressed && mDragID == (UICamera.currentTouch != null ? UICamera.currentTouchID : -10)) mDragID = -10;
            mCalculatedBounds = false;
            mShouldMove = shouldMove;
            if (!mShouldMove) return;
            mPressed = pressed;
            if (pressed)
            {
                mMomentum = Vector3.zero;
                mScroll = 0f;
                DisableSpring();
                mDragID = UICamera.currentTouchID;
            }
            else
            {
                if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
                    RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
                if (mDragStarted)
                {
                    mDragStarted = false;
                    if (onDragFinished != null) onDragFinished();
                    NotifyListener(false);
                }
                if (!mShouldMove && onStoppedMoving != null) onStoppedMoving();
            }
        }
    }

    /// <summary>The current touch moved: drags the content by the touch delta.</summary>
    public void Drag()
    {
        if (UICamera.currentScheme == UICamera.ControlScheme.Controller) return;
        if (!enabled || !NGUITools.GetActive(gameObject) || !mShouldMove) return;
        if (mDragID == -10) mDragID = UICamera.currentTouchID;
        if (UICamera.currentTouch == null) return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
            NotifyListener(true);
        }
        Vector2 delta = UICamera.currentTouch.delta;
        // This stub moves the content by the touch's screen delta times the root's pixel size
        // adjustment, unlike NGUI, which projects the touch ray onto the content's plane. The
        // smoothDragStart threshold and iOSDragEmulation's slowed drag past the edges are not
        // applied here.
        UIRoot rt = NGUITools.FindInParents<UIRoot>(gameObject);
        float adj = (rt != null) ? rt.pixelSizeAdjustment : 1f;
        Vector3 offset = new Vector3(delta.x * adj, delta.y * adj, 0f);
        if (movement == Movement.Horizontal) offset = new Vector3(offset.x, 0f, 0f);
        else if (movement == Movement.Vertical) offset = new Vector3(0f, offset.y, 0f);
        else if (movement == Movement.Custom) offset = new Vector3(offset.x * customMovement.x, offset.y * customMovement.y, 0f);

        mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
        MoveRelative(offset);
        if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring)
            RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
    }

    /// <summary>Mouse wheel: adds scroll momentum.</summary>
    public void Scroll(float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && scrollWheelFactor != 0f)
        {
            DisableSpring();
            mShouldMove |= shouldMove;
            if (Mathf.Sign(mScroll) != Mathf.Sign(delta)) mScroll = 0f;
            mScroll += delta * scrollWheelFactor;
        }
    }

    /// <summary>Project event: tells this object's UIEventListener that a drag started (true) or finished (false).</summary>
    void NotifyListener(bool started)
    {
        UIEventListener listener = GetComponent<UIEventListener>();
        if (listener == null) return;
        if (started)
        {
            if (listener.OnScrollViewOnDragStarted != null) listener.OnScrollViewOnDragStarted(gameObject, restrictWithinPanel);
        }
        else
        {
            if (listener.OnScrollViewOnDragFinished != null) listener.OnScrollViewOnDragFinished(gameObject, restrictWithinPanel);
        }
    }

    void LateUpdate()
    {
        // showScrollBars is never read in this stub; NGUI fades the scroll bars in LateUpdate
        // according to it.
        if (!Application.isPlaying || mPanel == null) return;
        float delta = RealTime.deltaTime;
        if (!mShouldMove) return;

        if (!mPressed)
        {
            if (mMomentum.magnitude > 0.0001f || Mathf.Abs(mScroll) > 0.0001f)
            {
                if (movement == Movement.Horizontal) mMomentum -= mTrans.TransformDirection(new Vector3(mScroll * 0.05f, 0f, 0f));
                else if (movement == Movement.Vertical) mMomentum -= mTrans.TransformDirection(new Vector3(0f, mScroll * 0.05f, 0f));
                else mMomentum -= mTrans.TransformDirection(new Vector3(mScroll * customMovement.x * 0.05f, mScroll * customMovement.y * 0.05f, 0f));
                mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);

                Vector3 offset = NGUIMath.SpringDampen(ref mMomentum, 9f, delta) * mMomentum.normalized;
                MoveRelative(offset);
                if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
                {
                    RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
                }
                if (onMomentumMove != null) onMomentumMove();
            }
            else
            {
                mScroll = 0f;
                mMomentum = Vector3.zero;
                SpringPanel sp = GetComponent<SpringPanel>();
                if (sp != null && sp.enabled) return;
                mShouldMove = false;
                if (onStoppedMoving != null) onStoppedMoving();
            }
        }
        else
        {
            mScroll = 0f;
            NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
        }
    }
}
