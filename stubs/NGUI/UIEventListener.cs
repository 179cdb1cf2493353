// Stand-in for NGUI (UI asset): UIEventListener, turns the UI messages an object receives into delegate calls (project events included).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);
    public delegate void StringDelegate(GameObject go, string param);

    public object parameter;

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public FloatDelegate onScroll;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public ObjectDelegate onDragOver;
    public ObjectDelegate onDragOut;
    public VoidDelegate onDragEnd;
    public ObjectDelegate onDrop;
    public KeyCodeDelegate onKey;
    public BoolDelegate onTooltip;

    /// <summary>Project events: long press (state true while held, false when finished), scroll-view drags,
    /// centring on a child, and a named custom event.</summary>
    public BoolDelegate onLongPress;
    public BoolDelegate OnScrollViewOnDragStarted;
    public BoolDelegate OnScrollViewOnDragFinished;
    public ObjectDelegate onScrollViewCenterOnChild;
    public StringDelegate onCustumEvent;

    bool isColliderEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            if (c != null) return c.enabled;
            return true;
        }
    }

    void OnSubmit() { if (isColliderEnabled && onSubmit != null) onSubmit(gameObject); }
    void OnClick() { if (isColliderEnabled && onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (isColliderEnabled && onDoubleClick != null) onDoubleClick(gameObject); }
    void OnHover(bool isOver) { if (isColliderEnabled && onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (isColliderEnabled && onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (isColliderEnabled && onSelect != null) onSelect(gameObject, selected); }
    void OnScroll(float delta) { if (isColliderEnabled && onScroll != null) onScroll(gameObject, delta); }
    void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragOver(GameObject dragged) { if (isColliderEnabled && onDragOver != null) onDragOver(gameObject, dragged); }
    void OnDragOut(GameObject dragged) { if (isColliderEnabled && onDragOut != null) onDragOut(gameObject, dragged); }
    void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }
    void OnDrop(GameObject go) { if (isColliderEnabled && onDrop != null) onDrop(gameObject, go); }
    void OnKey(KeyCode key) { if (isColliderEnabled && onKey != null) onKey(gameObject, key); }
    void OnTooltip(bool show) { if (isColliderEnabled && onTooltip != null) onTooltip(gameObject, show); }

    void OnLongPress(bool state) { if (isColliderEnabled && onLongPress != null) onLongPress(gameObject, state); }
    void OnScrollViewDragStarted(bool doRestrict) { if (OnScrollViewOnDragStarted != null) OnScrollViewOnDragStarted(gameObject, doRestrict); }
    void OnScrollViewDragFinished(bool doRestrict) { if (OnScrollViewOnDragFinished != null) OnScrollViewOnDragFinished(gameObject, doRestrict); }
    void OnScrollViewCenterOnChild(GameObject centered) { if (onScrollViewCenterOnChild != null) onScrollViewCenterOnChild(gameObject, centered); }
    void OnCustumEvent(string param) { if (onCustumEvent != null) onCustumEvent(gameObject, param); }

    /// <summary>The listener on go, added when missing.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
