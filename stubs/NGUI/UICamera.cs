// Stand-in for NGUI (UI asset): UICamera, the UI event camera: keeps NGUI's static input state and sends UI messages
// (Notify: SendMessage plus genericEventHandler). It reads no device input here; project members raycastHook and isTouchHitUI included.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller,
    }

    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    public enum EventType
    {
        World_3D,
        UI_3D,
        World_2D,
        UI_2D,
    }

    /// <summary>State of one mouse button or touch.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime = 0f;
        public float clickTime = 0f;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true;
        public bool pressStarted = false;
        public bool dragStarted = false;

        public float deltaTime { get { return RealTime.time - pressTime; } }
        public bool isOverUI { get { return current != null && current != fallThrough && NGUITools.FindInParents<UIRoot>(current) != null; } }
    }

    public delegate void OnScreenResize();
    public delegate void OnCustomInput();
    /// <summary>Project hook: asked with the screen position before a raycast; false blocks the touch.</summary>
    public delegate bool RaycastHook(Vector3 screenPos);

    public static BetterList<UICamera> list = new BetterList<UICamera>();

    public static OnScreenResize onScreenResize;
    public static OnCustomInput onCustomInput;
    public static RaycastHook raycastHook;

    public EventType eventType = EventType.UI_3D;
    public LayerMask eventReceiverMask = -1;
    public bool debug = false;
    public bool useMouse = true;
    public bool useTouch = true;
    public bool allowMultiTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;
    public bool stickyTooltip = true;
    public float tooltipDelay = 1f;
    public float mouseDragThreshold = 4f;
    public float mouseClickThreshold = 10f;
    public float touchDragThreshold = 40f;
    public float touchClickThreshold = 40f;
    public float rangeDistance = -1f;
    public string scrollAxisName = "Mouse ScrollWheel";
    public string verticalAxisName = "Vertical";
    public string horizontalAxisName = "Horizontal";
    public KeyCode submitKey0 = KeyCode.Return;
    public KeyCode submitKey1 = KeyCode.None;
    public KeyCode cancelKey0 = KeyCode.Escape;
    public KeyCode cancelKey1 = KeyCode.None;

    public static bool showTooltips = true;
    public static Vector2 lastTouchPosition = Vector2.zero;
    public static Vector3 lastWorldPosition = Vector3.zero;
    public static RaycastHit lastHit;
    public static UICamera current = null;
    public static Camera currentCamera = null;
    public static ControlScheme currentScheme = ControlScheme.Mouse;
    public static int currentTouchID = -1;
    public static KeyCode currentKey = KeyCode.None;
    public static MouseOrTouch currentTouch = null;
    public static bool inputHasFocus = false;
    public static GameObject fallThrough;
    public static bool isDragging = false;
    public static GameObject hoveredObject;

    static GameObject mGenericHandler;
    static GameObject mCurrentSelection = null;
    static MouseOrTouch[] mMouse = new MouseOrTouch[] { new MouseOrTouch(), new MouseOrTouch(), new MouseOrTouch() };
    static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
    static int mWidth = 0;
    static int mHeight = 0;

    Camera mCam = null;

    /// <summary>Object that receives a copy of every event sent.</summary>
    public static GameObject genericEventHandler
    {
        get { return mGenericHandler; }
        set { mGenericHandler = value; }
    }

    public static Ray currentRay
    {
        get
        {
            return (currentCamera != null && currentTouch != null) ?
                currentCamera.ScreenPointToRay(currentTouch.pos) : new Ray();
        }
    }

    public static GameObject selectedObject
    {
        get { return mCurrentSelection; }
        set
        {
            if (mCurrentSelection == value) return;
            if (mCurrentSelection != null)
            {
                GameObject old = mCurrentSelection;
                mCurrentSelection = null;
                Notify(old, "OnSelect", false);
            }
            mCurrentSelection = value;
            if (mCurrentSelection != null)
            {
                if (current == null) current = FindCameraForLayer(mCurrentSelection.layer);
                if (current != null) currentCamera = current.cachedCamera;
                Notify(mCurrentSelection, "OnSelect", true);
            }
        }
    }

    public static int touchCount
    {
        get { return CountTouches(t => t.pressed); }
    }

    public static int dragCount
    {
        get { return CountTouches(t => t.dragged); }
    }

    // How many touches and mouse buttons hold an object (what holds: pressed or dragged).
    static int CountTouches(System.Func<MouseOrTouch, GameObject> holds)
    {
        int count = 0;
        foreach (KeyValuePair<int, MouseOrTouch> touch in mTouches)
            if (holds(touch.Value) != null) ++count;
        for (int i = 0; i < mMouse.Length; ++i)
            if (holds(mMouse[i]) != null) ++count;
        return count;
    }

    public static Camera mainCamera
    {
        get
        {
            UICamera mouse = eventHandler;
            return (mouse != null) ? mouse.cachedCamera : null;
        }
    }

    /// <summary>The first enabled event camera.</summary>
    public static UICamera eventHandler
    {
        get
        {
            for (int i = 0; i < list.size; ++i)
            {
                UICamera cam = list[i];
                if (cam == null || !cam.enabled || !NGUITools.GetActive(cam.gameObject)) continue;
                return cam;
            }
            return null;
        }
    }

    public Camera cachedCamera
    {
        get
        {
            if (mCam == null) mCam = GetComponent<Camera>();
            return mCam;
        }
    }

    public static MouseOrTouch GetMouse(int button) { return mMouse[button]; }

    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch touch;
        if (id < 0) return GetMouse(-id - 1);
        if (!mTouches.TryGetValue(id, out touch))
        {
            touch = new MouseOrTouch();
            touch.pressTime = RealTime.time;
            touch.touchBegan = true;
            mTouches.Add(id, touch);
        }
        return touch;
    }

    public static void RemoveTouch(int id) { mTouches.Remove(id); }

    /// <summary>Whether any mouse button or touch is pressing go.</summary>
    public static bool IsPressed(GameObject go)
    {
        for (int i = 0; i < 3; ++i) if (mMouse[i].pressed == go) return true;
        foreach (KeyValuePair<int, MouseOrTouch> touch in mTouches) if (touch.Value.pressed == go) return true;
        return false;
    }

    /// <summary>Project member: whether the touch with this finger id (-1 = mouse) is over a UI object.</summary>
    public static bool isTouchHitUI(int fingerId)
    {
        MouseOrTouch touch;
        if (fingerId < 0) touch = mMouse[0];
        else if (!mTouches.TryGetValue(fingerId, out touch)) return false;
        return touch.isOverUI || (touch.pressed != null && touch.pressed != fallThrough);
    }

    /// <summary>The event camera that draws the given layer.</summary>
    public static UICamera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        for (int i = 0; i < list.size; ++i)
        {
            UICamera cam = list[i];
            Camera uc = cam.cachedCamera;
            if ((uc != null) && (uc.cullingMask & layerMask) != 0) return cam;
        }
        return null;
    }

    /// <summary>Finds the UI object under the screen position (nearest widget collider by depth); sets hoveredObject.</summary>
    public static bool Raycast(Vector3 inPos)
    {
        if (raycastHook != null)
        {
            foreach (RaycastHook hook in raycastHook.GetInvocationList())
            {
                if (!hook(inPos))
                {
                    hoveredObject = null;
                    return false;
                }
            }
        }

        // Unlike NGUI, which raycasts with 2D physics for the World_2D and UI_2D event types, this
        // stub never reads eventType. Every camera runs a 3D Physics.RaycastAll and keeps the hit
        // with the highest raycast depth.
        for (int i = 0; i < list.size; ++i)
        {
            UICamera cam = list[i];
            if (!cam.enabled || !NGUITools.GetActive(cam.gameObject)) continue;
            currentCamera = cam.cachedCamera;
            if (currentCamera == null) continue;
            if (!currentCamera.pixelRect.Contains(inPos)) continue;

            Ray ray = currentCamera.ScreenPointToRay(inPos);
            int mask = currentCamera.cullingMask & (int)cam.eventReceiverMask;
            float dist = (cam.rangeDistance > 0f) ? cam.rangeDistance : currentCamera.farClipPlane - currentCamera.nearClipPlane;

            RaycastHit[] hits = Physics.RaycastAll(ray, dist, mask);
            if (hits.Length > 0)
            {
                GameObject best = null;
                int bestDepth = int.MinValue;
                RaycastHit bestHit = new RaycastHit();
                for (int b = 0; b < hits.Length; ++b)
                {
                    GameObject go = hits[b].collider.gameObject;
                    UIWidget w = go.GetComponent<UIWidget>();
                    int depth = (w != null) ? w.raycastDepth : NGUITools.CalculateRaycastDepth(go);
                    if (depth > bestDepth)
                    {
                        bestDepth = depth;
                        best = go;
                        bestHit = hits[b];
                    }
                }
                if (best != null)
                {
                    lastHit = bestHit;
                    lastWorldPosition = bestHit.point;
                    hoveredObject = best;
                    return true;
                }
            }
        }
        hoveredObject = null;
        return false;
    }

    /// <summary>Sends funcName(param) to go, and a copy to genericEventHandler.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (NGUITools.GetActive(go))
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            if (mGenericHandler != null && mGenericHandler != go)
            {
                mGenericHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    protected virtual void Awake()
    {
        mWidth = Screen.width;
        mHeight = Screen.height;
        currentScheme = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) ?
            ControlScheme.Touch : ControlScheme.Mouse;
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
        list.Sort(CompareFunc);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    static int CompareFunc(UICamera a, UICamera b)
    {
        float da = (a.cachedCamera != null) ? a.cachedCamera.depth : 0f;
        float db = (b.cachedCamera != null) ? b.cachedCamera.depth : 0f;
        if (da < db) return 1;
        if (da > db) return -1;
        return 0;
    }

    /// <summary>Only the first event camera checks the screen size and reports a change through onScreenResize.</summary>
    protected virtual void Update()
    {
        // Unlike NGUI, whose UICamera.Update reads mouse, touch, keyboard and controller input and
        // sends the press, click, drag and hover events, this stub reads no device input here.
        // Touch and mouse state changes only through GetTouch, RemoveTouch and direct writes to
        // the MouseOrTouch fields.
        if (eventHandler != this) return;
        current = this;
        // As NGUI's input pass does, the first event camera becomes the current one for the frame's events.
        currentCamera = cachedCamera;
        int w = Screen.width;
        int h = Screen.height;
        if (w != mWidth || h != mHeight)
        {
            mWidth = w;
            mHeight = h;
            if (onScreenResize != null) onScreenResize();
        }
        if (onCustomInput != null) onCustomInput();
        current = null;
    }
}
