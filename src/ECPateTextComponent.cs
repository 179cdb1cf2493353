/*
 * Keeps a pooled HUD text object floating over this object's on-screen position. Text objects are
 * taken from a shared cache root, or created under hudRoot when the cache is empty, and go back to
 * the cache once their text is no longer visible or this component is destroyed. The static
 * gameCamera, uiCamera and hudRoot must be assigned before text is added or Update runs. Each
 * frame, Update projects this transform plus the shared delatPos offset through gameCamera, shows
 * the object only while that point is on screen, and places it with uiCamera.
 */
using UnityEngine;

public class ECPateTextComponent : MonoBehaviour
{    
    public bool _isVisible; 

    public static Camera gameCamera = null;
    public static Camera uiCamera = null;
    public static Vector3 delatPos = Vector3.zero;

    private GameObject _hudTextObj;
    private HUDText2 _hudText;

    public static Transform hudRoot;
    private static Transform cacheRoot;

    private Transform mTrans;

    private static int frameCount = 0;

    void Awake()
    {
        mTrans = transform;
    }

    /// <summary>
    /// The taken or new object starts inactive with _isVisible false, so the first Update that
    /// finds it on screen switches it on.
    /// </summary>
    void AddHudText()
    {
        if (_hudTextObj != null) return;

        // The cache root is static and created lazily, so every instance returns objects to, and
        // borrows from, the same pool.
        if (cacheRoot == null)
            cacheRoot = new GameObject("HudTextCache").transform;

        // A reused object keeps its old local transform, but Update overwrites its position and
        // scale before it is shown.
        if (cacheRoot.childCount > 0)
        {
            _hudTextObj = cacheRoot.GetChild(0).gameObject;
            _hudTextObj.transform.parent = hudRoot;
            _hudText = _hudTextObj.GetComponent<HUDText2>();

            _hudTextObj.SetActive(false);
        }
        else
        {
            // New objects take hudRoot's layer so they render with the same camera as the rest of
            // the HUD.
            _hudTextObj = new GameObject();
            _hudTextObj.name = "HUDText2";

            Transform t = _hudTextObj.transform;
            t.parent = hudRoot.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            _hudTextObj.layer = hudRoot.gameObject.layer;

            _hudText = _hudTextObj.AddComponent<HUDText2>();

            _hudTextObj.SetActive(false);
        }
    }

    public static void SetAsset(Object asset)
    {
    }

    public void SetHudTextString(string s, Color c, float d)
    {
        return;
    }

    public void SetHudTextString2(string text, UIAtlas atlas, string spritrName, TextAsset data, int fontSize, 
        float lifeTime,
        Vector3 velocity,
        float fGravity,
        bool canOverlapped,
        AnimationCurve alphaCurve, AnimationCurve scaleCurve, OnEntryDisappear cb)
    {
        // The text object is acquired lazily on the first add; the second check skips the add when
        // no HUDText2 was obtained.
        if (_hudText == null)
            AddHudText();

        if (_hudText != null)
        {
            _hudText.Add(text, atlas, spritrName, data, fontSize, lifeTime, velocity, fGravity, canOverlapped, alphaCurve, scaleCurve, cb);
        }
    }

    public void SetHudTextString2(string text, string fontName, int fontSize,
        float lifeTime, Vector3 velocity, float fGravity, bool canOverlapped,
        float staticTime, int alphaCurveID, int scaleCurveID)
    {
        if (_hudText == null)
            AddHudText();
        if (_hudText != null)
            _hudText.Add(text, fontName, fontSize, lifeTime, velocity, fGravity, canOverlapped, staticTime, alphaCurveID, scaleCurveID);
    }

    void Update()
    {
        if (_hudTextObj == null)
            return;

        // An object is held only while HUDText2 reports visible text; after that it goes back to
        // the cache.
        if (!_hudText.isVisible)
        {
            ReleaseHudText();
            return;
        }

        Vector3 worldPos = mTrans.position + delatPos;
        Vector3 pos = gameCamera.WorldToViewportPoint(worldPos);

        // z > 0 means in front of the camera, and x and y must lie strictly inside 0..1; for
        // example (0.5, 1.2, 10) is above the screen top and hides the text.
        bool isVisible = pos.z > 0f && pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f;

        // SetActive is called only when visibility changes, not every frame.
        if (_isVisible != isVisible)
        {
            _isVisible = isVisible;
            _hudTextObj.SetActive(isVisible);
        }

        if (isVisible)
        {
            if (ECPateTextComponent.frameCount != Time.frameCount)
            {
                ECPateTextComponent.frameCount = Time.frameCount;
            }

            Transform trans = _hudTextObj.transform;
            // The same viewport point is mapped through the UI camera; zeroing local z keeps the
            // text on the HUD root's plane.
            trans.position = uiCamera.ViewportToWorldPoint(pos);

            pos = trans.localPosition;
            pos.z = 0;
            trans.localPosition = pos;

            trans.localScale = Vector3.one;
        }
    }

    void OnDestroy()
    {
        if (_hudTextObj != null)
        {
            ReleaseHudText();
        }
    }

    /// <summary>
    /// Expects both references to be set; callers check _hudTextObj first. Resetting _isVisible
    /// makes the next acquired object activate again.
    /// </summary>
    void ReleaseHudText()
    {
        _hudText.Clear();
        _hudText = null;

        _hudTextObj.transform.parent = cacheRoot;
        _hudTextObj.SetActive(false);
        _hudTextObj = null;

        _isVisible = false;
    }

    /// <summary>
    /// Mirrors this component's enabled state onto the text object it holds.
    /// </summary>
    void OnEnable()
    {
        if (_hudTextObj != null)
            _hudTextObj.SetActive(true);
    }

    void OnDisable()
    {
        if (_hudTextObj != null)
            _hudTextObj.SetActive(false);
    }
}
