// Stand-in for NGUI (UI asset): drag and centring components (UIDragObject, UIDragResize,
// UIDragScrollView, UIDraggableCamera, UIDragCamera, drag-and-drop item/root/container,
// UICenterOnChild with the project's auto-recenter switch and centre message, UICenterOnClick),
// written from the callers in src/. They react to OnPress/OnDrag/OnClick messages; nothing is drawn.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public Transform target;
    public UIRect contentRect;
    public Vector3 dragMovement = Vector3.one;
    public Vector3 scrollMomentum = Vector3.zero;
    public bool restrictWithinPanel;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public float momentumAmount = 35f;

    void OnDrag(Vector2 delta)
    {
        if (!enabled || target == null) return;
        Vector3 move = new Vector3(delta.x * dragMovement.x, delta.y * dragMovement.y, 0f);
        target.localPosition += move;
    }
}

public class UIDragResize : MonoBehaviour
{
    public UIWidget target;
    public UIWidget.Pivot pivot = UIWidget.Pivot.BottomRight;
    public int minWidth = 100;
    public int minHeight = 100;
    public int maxWidth = 100000;
    public int maxHeight = 100000;

    void OnDrag(Vector2 delta)
    {
        if (!enabled || target == null) return;
        int dx = Mathf.RoundToInt(delta.x);
        int dy = Mathf.RoundToInt(delta.y);
        bool left = pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.BottomLeft;
        bool right = pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.BottomRight;
        bool top = pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.TopRight;
        bool bottom = pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.BottomRight;
        if (left) target.width = Mathf.Clamp(target.width - dx, minWidth, maxWidth);
        if (right) target.width = Mathf.Clamp(target.width + dx, minWidth, maxWidth);
        if (top) target.height = Mathf.Clamp(target.height + dy, minHeight, maxHeight);
        if (bottom) target.height = Mathf.Clamp(target.height - dy, minHeight, maxHeight);
    }
}

// Marks an item as a handle of a scroll view.
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void OnEnable()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }
}

// A camera moved by dragging (through UIDragCamera).
public class UIDraggableCamera : MonoBehaviour
{
    public Transform rootForBounds;
    public Vector2 scale = Vector2.one;
    public float scrollWheelFactor;
    public UIDragObject.DragEffect dragEffect = UIDragObject.DragEffect.MomentumAndSpring;
    public bool smoothDragStart = true;
    public float momentumAmount = 35f;

    Vector2 mMomentum = Vector2.zero;
    Camera mCam;
    bool mPressed;

    public Vector2 currentMomentum
    {
        get { return mMomentum; }
        set { mMomentum = value; }
    }

    void Start()
    {
        mCam = GetComponent<Camera>();
    }

    public void Press(bool isPressed)
    {
        mPressed = isPressed;
        if (isPressed) mMomentum = Vector2.zero;
    }

    public void Drag(Vector2 delta)
    {
        float wpp = 1f;
        if (mCam != null && mCam.orthographic && Screen.height > 0) wpp = mCam.orthographicSize * 2f / Screen.height;
        Vector2 move = new Vector2(-delta.x * scale.x * wpp, -delta.y * scale.y * wpp);
        transform.localPosition += new Vector3(move.x, move.y, 0f);
        if (dragEffect != UIDragObject.DragEffect.None) mMomentum = move * (momentumAmount * 0.01f);
    }

    void Update()
    {
        if (mPressed || dragEffect == UIDragObject.DragEffect.None) return;
        if (mMomentum.sqrMagnitude < 0.000001f) { mMomentum = Vector2.zero; return; }
        transform.localPosition += new Vector3(mMomentum.x, mMomentum.y, 0f);
        mMomentum = mMomentum * 0.9f;
    }
}

// Forwards drags on this object to a UIDraggableCamera.
public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;

    void OnPress(bool isPressed)
    {
        if (enabled && draggableCamera != null) draggableCamera.Press(isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && draggableCamera != null) draggableCamera.Drag(delta);
    }
}

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction
    {
        None,
        Horizontal,
        Vertical,
        PressAndHold,
    }

    public Restriction restriction = Restriction.None;
    public bool cloneOnDrag;
    public float pressAndHoldDelay = 1f;
}

// The object dragged items are parented to while dragged.
public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;

    void OnEnable()
    {
        root = transform;
    }

    void OnDisable()
    {
        if (root == transform) root = null;
    }
}

// A drop target; dropped items go under reparentTarget (or this object).
public class UIDragDropContainer : MonoBehaviour
{
    public Transform reparentTarget;

    protected virtual void Start()
    {
        if (reparentTarget == null) reparentTarget = transform;
    }
}

// Centres the scroll view on the child nearest to the panel centre (or on a given child).
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public float nextPageThreshold;
    // Project member: recentre when enabled.
    public bool enableAutoRecenter = true;

    UIScrollView mScrollView;
    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    void OnEnable()
    {
        if (enableAutoRecenter) Recenter();
    }

    public void Recenter()
    {
        UIPanel panel = FindPanel();
        if (panel == null) return;
        Vector3[] corners = panel.worldCorners;
        Vector3 center = (corners[2] + corners[0]) * 0.5f;
        Transform closest = null;
        float best = float.MaxValue;
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeInHierarchy) continue;
            float d = (child.position - center).sqrMagnitude;
            if (d < best)
            {
                best = d;
                closest = child;
            }
        }
        if (closest != null) CenterOn(closest);
    }

    public void CenterOn(Transform target)
    {
        UIPanel panel = FindPanel();
        if (panel == null || target == null) return;
        Vector3[] corners = panel.worldCorners;
        Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
        Transform pt = panel.cachedTransform;
        Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(panelCenter);
        if (!mScrollView.canMoveHorizontally) offset.x = 0f;
        if (!mScrollView.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        mCenteredObject = target.gameObject;
        SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength);
        SendCenterChildMessage();
    }

    // Project member: tells this object's UIEventListener (OnScrollViewCenterOnChild) which child is centred.
    public void SendCenterChildMessage()
    {
        if (mCenteredObject == null) return;
        gameObject.SendMessage("OnScrollViewCenterOnChild", mCenteredObject, SendMessageOptions.DontRequireReceiver);
    }

    UIPanel FindPanel()
    {
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        return mScrollView != null ? mScrollView.panel : null;
    }
}

// Centres the parent UICenterOnChild on this object when clicked.
public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        if (center != null && center.enabled) center.CenterOn(transform);
    }
}
