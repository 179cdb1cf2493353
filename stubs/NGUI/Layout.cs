// Stand-in for NGUI (UI asset): placement components (UIAnchor with the project's screen indents,
// UIStretch, UIViewport, UIOrthoCamera) and the project's NGUI additions UILayout, UIList,
// UIBoundsAnchor and UIFollowTarget, written from the callers in src/. Positions and sizes are
// computed for real; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

// Empty base of the NGUI controls (UIProgress6D in src derives from it).
public class UIWidgetContainer : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    // Project members: parts of the screen (fractions of its width/height) kept free on the left,
    // right and bottom, e.g. for a notch. Anchors on those sides move inwards by them.
    public static float LeftIndent;
    public static float RightIndent;
    public static float BottomIndent;

    public Camera uiCamera;
    public GameObject container;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;

    void Start()
    {
        if (uiCamera == null && container == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        Update();
    }

    void Update()
    {
        Vector3 pos;
        if (!AnchorPoint(uiCamera, container, side, relativeOffset, pixelOffset, out pos)) return;
        Transform t = transform;
        pos.z = t.position.z;
        if (t.position != pos) t.position = pos;
        if (runOnlyOnce && Application.isPlaying) enabled = false;
    }

    // The side's point of the area (see GetArea), moved by the offsets: relative ones in parts of
    // the area's size, pixel ones in screen pixels.
    internal static bool AnchorPoint(Camera cam, GameObject container, Side side, Vector2 relativeOffset, Vector2 pixelOffset, out Vector3 pos)
    {
        Vector3 min, max;
        pos = Vector3.zero;
        if (!GetArea(cam, container, out min, out max)) return false;
        pos = SidePoint(side, min, max);
        Vector3 size = max - min;
        float wpp = WorldPerPixel(cam, size);
        pos.x += relativeOffset.x * size.x + pixelOffset.x * wpp;
        pos.y += relativeOffset.y * size.y + pixelOffset.y * wpp;
        return true;
    }

    // The world-space rectangle to anchor to (container widget/panel, else the camera's view),
    // less the project's indents.
    static bool GetArea(Camera cam, GameObject container, out Vector3 min, out Vector3 max)
    {
        min = Vector3.zero;
        max = Vector3.zero;
        Vector3[] corners = null;
        if (container != null)
        {
            UIWidget w = container.GetComponent<UIWidget>();
            if (w != null) corners = w.worldCorners;
            else
            {
                UIPanel p = container.GetComponent<UIPanel>();
                if (p != null) corners = p.worldCorners;
            }
        }
        if (corners != null && corners.Length >= 4)
        {
            min = corners[0];
            max = corners[2];
        }
        else if (cam != null)
        {
            min = cam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
            max = cam.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
        }
        else
        {
            return false;
        }
        float width = max.x - min.x;
        float height = max.y - min.y;
        min.x += LeftIndent * width;
        max.x -= RightIndent * width;
        min.y += BottomIndent * height;
        return true;
    }

    static Vector3 SidePoint(Side side, Vector3 min, Vector3 max)
    {
        float cx = (min.x + max.x) * 0.5f;
        float cy = (min.y + max.y) * 0.5f;
        switch (side)
        {
            case Side.BottomLeft: return new Vector3(min.x, min.y, 0f);
            case Side.Left: return new Vector3(min.x, cy, 0f);
            case Side.TopLeft: return new Vector3(min.x, max.y, 0f);
            case Side.Top: return new Vector3(cx, max.y, 0f);
            case Side.TopRight: return new Vector3(max.x, max.y, 0f);
            case Side.Right: return new Vector3(max.x, cy, 0f);
            case Side.BottomRight: return new Vector3(max.x, min.y, 0f);
            case Side.Bottom: return new Vector3(cx, min.y, 0f);
        }
        return new Vector3(cx, cy, 0f);
    }

    static float WorldPerPixel(Camera cam, Vector3 size)
    {
        if (cam != null && Screen.height > 0) return (cam.orthographic ? cam.orthographicSize * 2f : size.y) / Screen.height;
        return 1f;
    }
}

// Project component: places the object so that the chosen pivot of its widget bounds sits on the
// chosen side of the container (or screen).
public class UIBoundsAnchor : MonoBehaviour
{
    public Camera uiCamera;
    public GameObject container;
    public UIAnchor.Side side = UIAnchor.Side.Center;
    public UIWidget.Pivot boundsPivot = UIWidget.Pivot.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;

    void Start()
    {
        if (uiCamera == null && container == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        Update();
    }

    void Update()
    {
        Vector3 pos;
        if (!UIAnchor.AnchorPoint(uiCamera, container, side, relativeOffset, pixelOffset, out pos)) return;

        Transform t = transform;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
        Vector3 bmin = b.min;
        Vector3 bmax = b.max;
        Vector3 pivot = new Vector3((bmin.x + bmax.x) * 0.5f, (bmin.y + bmax.y) * 0.5f, 0f);
        switch (boundsPivot)
        {
            case UIWidget.Pivot.TopLeft: pivot = new Vector3(bmin.x, bmax.y, 0f); break;
            case UIWidget.Pivot.Top: pivot.y = bmax.y; break;
            case UIWidget.Pivot.TopRight: pivot = new Vector3(bmax.x, bmax.y, 0f); break;
            case UIWidget.Pivot.Left: pivot.x = bmin.x; break;
            case UIWidget.Pivot.Right: pivot.x = bmax.x; break;
            case UIWidget.Pivot.BottomLeft: pivot = new Vector3(bmin.x, bmin.y, 0f); break;
            case UIWidget.Pivot.Bottom: pivot.y = bmin.y; break;
            case UIWidget.Pivot.BottomRight: pivot = new Vector3(bmax.x, bmin.y, 0f); break;
        }
        Vector3 offset = t.TransformPoint(pivot) - t.position;
        pos -= offset;
        pos.z = t.position.z;
        if (t.position != pos) t.position = pos;
        if (runOnlyOnce && Application.isPlaying) enabled = false;
    }
}

public class UIStretch : MonoBehaviour
{
    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both,
        BasedOnHeight,
        FillKeepingRatio,
        FitInternalKeepingRatio,
    }

    public Camera uiCamera;
    public GameObject container;
    public Style style = Style.None;
    public bool runOnlyOnce = true;
    public Vector2 relativeSize = Vector2.one;
    public Vector2 initialSize = Vector2.one;
    public Vector2 borderPadding = Vector2.zero;

    UIWidget mWidget;

    void Start()
    {
        mWidget = GetComponent<UIWidget>();
        if (uiCamera == null && container == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        Update();
    }

    void Update()
    {
        if (style == Style.None) return;
        Vector2 size;
        UIWidget cw = container != null ? container.GetComponent<UIWidget>() : null;
        UIPanel cp = (container != null && cw == null) ? container.GetComponent<UIPanel>() : null;
        if (cw != null) size = new Vector2(cw.width, cw.height);
        else if (cp != null) size = cp.GetViewSize();
        else size = new Vector2(Screen.width, Screen.height);

        float w = size.x * relativeSize.x - borderPadding.x * 2f;
        float h = size.y * relativeSize.y - borderPadding.y * 2f;
        if (style == Style.BasedOnHeight) w = h;
        else if (style == Style.FillKeepingRatio || style == Style.FitInternalKeepingRatio)
        {
            float ratio = initialSize.y != 0f ? initialSize.x / initialSize.y : 1f;
            bool fill = style == Style.FillKeepingRatio;
            if ((w / ratio > h) == fill) h = w / ratio;
            else w = h * ratio;
        }

        bool setW = style != Style.Vertical;
        bool setH = style != Style.Horizontal;
        if (mWidget != null)
        {
            if (setW) mWidget.width = Mathf.RoundToInt(w);
            if (setH) mWidget.height = Mathf.RoundToInt(h);
        }
        else
        {
            Vector3 s = transform.localScale;
            if (setW) s.x = w;
            if (setH) s.y = h;
            transform.localScale = s;
        }
        if (runOnlyOnce && Application.isPlaying) enabled = false;
    }
}

// Sets the camera's view rectangle to the screen area between two transforms seen by sourceCamera.
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft == null || bottomRight == null || sourceCamera == null || mCam == null) return;
        Vector3 tl = sourceCamera.WorldToViewportPoint(topLeft.position);
        Vector3 br = sourceCamera.WorldToViewportPoint(bottomRight.position);
        Rect rect = new Rect(tl.x, br.y, br.x - tl.x, tl.y - br.y);
        if (mCam.rect != rect) mCam.rect = rect;
        mCam.enabled = rect.width > 0f && rect.height > 0f;
    }
}

// Keeps the camera orthographic with one world unit per pixel.
public class UIOrthoCamera : MonoBehaviour
{
    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (mCam != null) mCam.orthographic = true;
    }

    void Update()
    {
        if (mCam != null && Screen.height > 0) mCam.orthographicSize = Screen.height * 0.5f;
    }
}

// Project base of the layout containers (UIList, UITable): lays out the children again on request.
public class UILayout : UIWidgetContainer
{
    protected bool mReposition;

    public bool repositionNow
    {
        get { return mReposition; }
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    public virtual void Reposition()
    {
    }

    protected virtual void LateUpdate()
    {
        if (!mReposition) return;
        mReposition = false;
        Reposition();
    }
}

// Project list: keeps itemCount clones of a template as children and lays them out on a grid.
public class UIList : UILayout
{
    public enum Direction
    {
        Horizontal,
        Vertical,
    }

    public GameObject template;
    // Items per line (0: one line).
    public int columns;
    public Direction direction = Direction.Vertical;
    // When set, clones are named after the template and their index.
    public bool renameControl = true;
    public bool keepWithinPanel;
    public Vector2 padding = Vector2.zero;

    List<GameObject> mChildren = new List<GameObject>();
    int mItemCount;

    public List<GameObject> children
    {
        get { return mChildren; }
    }

    public int childrenCount
    {
        get { return mChildren.Count; }
    }

    public int itemCount
    {
        get { return mItemCount; }
        set
        {
            mItemCount = Mathf.Max(0, value);
            Resize();
        }
    }

    void Awake()
    {
        if (template != null && template.transform.parent == transform) template.SetActive(false);
    }

    // Creates or removes clones until there are itemCount of them, then lays them out.
    public void Resize()
    {
        mChildren.RemoveAll(go => go == null);
        if (template != null)
        {
            while (mChildren.Count < mItemCount)
            {
                GameObject go = NGUITools.AddChild(gameObject, template);
                go.SetActive(true);
                mChildren.Add(go);
            }
        }
        while (mChildren.Count > mItemCount)
        {
            GameObject go = mChildren[mChildren.Count - 1];
            mChildren.RemoveAt(mChildren.Count - 1);
            go.SetActive(false);
            Object.Destroy(go);
        }
        if (renameControl && template != null)
        {
            for (int i = 0; i < mChildren.Count; ++i) mChildren[i].name = template.name + i;
        }
        Reposition();
    }

    public override void Reposition()
    {
        mReposition = false;
        if (mChildren.Count == 0) return;
        Vector3 start = template != null ? template.transform.localPosition : Vector3.zero;
        Vector3 cell = Vector3.zero;
        if (template != null)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(template.transform);
            cell = b.size;
        }
        cell.x += padding.x;
        cell.y += padding.y;

        int index = 0;
        for (int i = 0; i < mChildren.Count; ++i)
        {
            GameObject go = mChildren[i];
            if (go == null || !go.activeSelf) continue;
            int along = columns > 0 ? index % columns : index;
            int across = columns > 0 ? index / columns : 0;
            int x = direction == Direction.Horizontal ? along : across;
            int y = direction == Direction.Horizontal ? across : along;
            go.transform.localPosition = new Vector3(start.x + x * cell.x, start.y - y * cell.y, start.z);
            ++index;
        }
    }

    // Scrolls the enclosing scroll view until the item at index is in view.
    public void DragToMakeVisible(int index, float strength)
    {
        if (index < 0 || index >= mChildren.Count || mChildren[index] == null) return;
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv != null) sv.DragToMakeVisible(mChildren[index].transform, strength);
    }
}

// Keeps a UI object over a world object: the target's position seen by gameCamera is placed at the
// same spot of uiCamera's view. With disableIfInvisible, the children are hidden while the target
// is off screen.
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;
    public bool disableIfInvisible = true;

    Transform mTrans;
    int mIsVisible = -1;

    void Awake()
    {
        mTrans = transform;
    }

    void Start()
    {
        if (target != null)
        {
            if (gameCamera == null) gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
            if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        else
        {
            enabled = false;
        }
    }

    void LateUpdate()
    {
        if (target == null || gameCamera == null || uiCamera == null) return;
        Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
        int isVisible = (pos.z > 0f && pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f) ? 1 : 0;
        if (!disableIfInvisible || isVisible == 1)
        {
            Vector3 world = uiCamera.ViewportToWorldPoint(pos);
            world.z = mTrans.position.z;
            mTrans.position = world;
        }
        if (mIsVisible != isVisible)
        {
            mIsVisible = isVisible;
            if (disableIfInvisible)
            {
                for (int i = 0; i < mTrans.childCount; ++i)
                    NGUITools.SetActive(mTrans.GetChild(i).gameObject, isVisible == 1);
            }
        }
    }
}
