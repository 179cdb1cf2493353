// Stand-in for NGUI (UI asset): NGUITools, helpers for UI objects (children, activation, depth, cameras, sound).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// This stub holds the volume only in memory, starting at 1. NGUI loads and saves the sound
    /// volume through PlayerPrefs.
    /// </summary>
    static float mGlobalVolume = 1f;

    public static float soundVolume
    {
        get { return mGlobalVolume; }
        set { mGlobalVolume = value; }
    }

    /// <summary>Screen size in pixels.</summary>
    public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }

    public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

    /// <summary>Plays the clip on an AudioSource next to the audio listener (or the main camera).</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f) return null;
        // This stub always plays on the main camera and gives null without one. It ignores pitch
        // and starts the clip with Play, which cuts off whatever that source was playing. NGUI
        // looks for the AudioListener first, sets the pitch and uses PlayOneShot.
        Camera cam = Camera.main;
        if (cam == null) return null;
        AudioSource source = cam.GetComponent<AudioSource>();
        if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        return source;
    }

    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }

    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null) return "";
        string path = obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = obj.name + "\\" + path;
        }
        return path;
    }

    /// <summary>The camera that draws the given layer: the UI camera first, then the main camera, then any camera.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        Camera cam;
        for (int i = 0; i < UICamera.list.size; ++i)
        {
            cam = UICamera.list.buffer[i].cachedCamera;
            if (cam && (cam.cullingMask & layerMask) != 0) return cam;
        }
        cam = Camera.main;
        if (cam && (cam.cullingMask & layerMask) != 0) return cam;
        Camera[] cameras = Camera.allCameras;
        if (cameras != null)
        {
            for (int i = 0; i < cameras.Length; ++i)
            {
                cam = cameras[i];
                if (cam && cam.enabled && (cam.cullingMask & layerMask) != 0) return cam;
            }
        }
        return null;
    }

    public static void AddWidgetCollider(GameObject go) { AddWidgetCollider(go, false); }

    public static void AddWidgetCollider(GameObject go, bool considerInactive)
    {
        if (go == null) return;
        // This stub always adds a BoxCollider and leaves isTrigger unset. NGUI marks the collider
        // it adds as a trigger and adds a BoxCollider2D instead when the UI camera uses 2D events.
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        UpdateWidgetCollider(box, considerInactive);
    }

    public static void UpdateWidgetCollider(GameObject go) { UpdateWidgetCollider(go, false); }

    public static void UpdateWidgetCollider(GameObject go, bool considerInactive)
    {
        if (go == null) return;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box != null) UpdateWidgetCollider(box, considerInactive);
    }

    public static void UpdateWidgetCollider(BoxCollider box, bool considerInactive)
    {
        if (box == null) return;
        GameObject go = box.gameObject;
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            Vector4 dr = w.drawingDimensions;
            box.center = new Vector3((dr.x + dr.z) * 0.5f, (dr.y + dr.w) * 0.5f);
            box.size = new Vector3(dr.z - dr.x, dr.w - dr.y);
        }
        else
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, considerInactive);
            box.center = b.center;
            box.size = new Vector3(b.size.x, b.size.y, 0f);
        }
    }

    public static string GetTypeName<T>()
    {
        string s = typeof(T).ToString();
        if (s.StartsWith("UI")) s = s.Substring(2);
        else if (s.StartsWith("UnityEngine.")) s = s.Substring(12);
        return s;
    }

    public static string GetTypeName(Object obj)
    {
        if (obj == null) return "Null";
        string s = obj.GetType().ToString();
        if (s.StartsWith("UI")) s = s.Substring(2);
        else if (s.StartsWith("UnityEngine.")) s = s.Substring(12);
        return s;
    }

    public static bool IsChild(Transform parent, Transform child)
    {
        if (parent == null || child == null) return false;
        while (child != null)
        {
            if (child == parent) return true;
            child = child.parent;
        }
        return false;
    }

    /// <summary>A new empty child object on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent) { return AddChild(parent, true); }

    public static GameObject AddChild(GameObject parent, bool undo)
    {
        // The undo argument is ignored in this stub. In the editor, NGUI registers the new object
        // with Undo when undo is true.
        GameObject go = new GameObject();
        if (parent != null) PlaceUnder(go, parent);
        return go;
    }

    /// <summary>A copy of prefab placed under parent with an identity local transform.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null) PlaceUnder(go, parent);
        return go;
    }

    // Makes go a child of parent with an identity local transform, on the parent's layer.
    static void PlaceUnder(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = GetTypeName<T>();
        return go.AddComponent<T>();
    }

    /// <summary>One more than the highest widget depth under go.</summary>
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        for (int i = 0, imax = widgets.Length; i < imax; ++i) depth = Mathf.Max(depth, widgets[i].depth);
        return depth + 1;
    }

    public static int CalculateNextDepth(GameObject go, bool ignoreChildrenWithColliders)
    {
        if (!ignoreChildrenWithColliders) return CalculateNextDepth(go);
        int depth = -1;
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        for (int i = 0, imax = widgets.Length; i < imax; ++i)
        {
            UIWidget w = widgets[i];
            if (w.cachedGameObject != go && w.GetComponent<Collider>() != null) continue;
            depth = Mathf.Max(depth, w.depth);
        }
        return depth + 1;
    }

    /// <summary>The depth used to rank go in raycasts (its widget's, or the lowest widget under it).</summary>
    public static int CalculateRaycastDepth(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null) return w.raycastDepth;
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return 0;
        int depth = int.MaxValue;
        for (int i = 0, imax = widgets.Length; i < imax; ++i)
        {
            if (widgets[i].enabled) depth = Mathf.Min(depth, widgets[i].raycastDepth);
        }
        return depth;
    }

    /// <summary>Adds a widget of type T as a new child, above the existing widgets.</summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        widget.gameObject.layer = go.layer;
        return widget;
    }

    public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
    {
        T widget = AddChild<T>(go);
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        widget.gameObject.layer = go.layer;
        return widget;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISpriteData sp = (atlas != null) ? atlas.GetSprite(spriteName) : null;
        UISprite sprite = AddWidget<UISprite>(go);
        sprite.type = (sp == null || !sp.hasBorder) ? UIBasicSprite.Type.Simple : UIBasicSprite.Type.Sliced;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static GameObject GetRoot(GameObject go)
    {
        Transform t = go.transform;
        for (; ; )
        {
            Transform parent = t.parent;
            if (parent == null) break;
            t = parent;
        }
        return t.gameObject;
    }

    /// <summary>The T on go or on the nearest parent that has one.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            Transform t = go.transform.parent;
            while (t != null && comp == null)
            {
                comp = t.gameObject.GetComponent<T>();
                t = t.parent;
            }
        }
        return comp;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        if (trans == null) return null;
        return FindInParents<T>(trans.gameObject);
    }

    /// <summary>Destroys the object (detaching a GameObject from its parent first).</summary>
    public static void Destroy(Object obj)
    {
        if (obj != null)
        {
            if (Application.isPlaying)
            {
                GameObject go = obj as GameObject;
                if (go != null) go.transform.parent = null;
                Object.Destroy(obj);
            }
            else Object.DestroyImmediate(obj);
        }
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null)
        {
            if (Application.isEditor) Object.DestroyImmediate(obj);
            else Object.Destroy(obj);
        }
    }

    public static T[] FindActive<T>() where T : Component
    {
        Object[] found = Object.FindObjectsOfType(typeof(T));
        List<T> result = new List<T>();
        if (found != null)
        {
            foreach (Object o in found)
            {
                T t = o as T;
                if (t != null) result.Add(t);
            }
        }
        return result.ToArray();
    }

    /// <summary>Moves the object's widgets (or panels) above everything else.</summary>
    public static void BringForward(GameObject go)
    {
        int val = AdjustDepth(go, 1000);
        if (val == 1) NormalizePanelDepths();
        else if (val == 2) NormalizeWidgetDepths();
    }

    public static void PushBack(GameObject go)
    {
        int val = AdjustDepth(go, -1000);
        if (val == 1) NormalizePanelDepths();
        else if (val == 2) NormalizeWidgetDepths();
    }

    /// <summary>Adds adjustment to the depth of the panels (returns 1) or else the widgets (returns 2) under go.</summary>
    public static int AdjustDepth(GameObject go, int adjustment)
    {
        if (go != null)
        {
            UIPanel panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
                for (int i = 0; i < panels.Length; ++i) panels[i].depth = panels[i].depth + adjustment;
                return 1;
            }
            panel = FindInParents<UIPanel>(go);
            if (panel == null) return 0;
            UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
            for (int i = 0, imax = widgets.Length; i < imax; ++i)
            {
                UIWidget w = widgets[i];
                if (w.panel != panel) continue;
                w.depth = w.depth + adjustment;
            }
            return 2;
        }
        return 0;
    }

    public static void NormalizeDepths()
    {
        NormalizeWidgetDepths();
        NormalizePanelDepths();
    }

    /// <summary>Renumbers all widgets 0, 1, 2... keeping their order.</summary>
    public static void NormalizeWidgetDepths()
    {
        UIWidget[] list = FindActive<UIWidget>();
        // This stub sorts by widget depth alone. NGUI sorts with UIWidget.FullCompareFunc, which
        // orders by panel depth before widget depth.
        System.Array.Sort(list, delegate (UIWidget a, UIWidget b) { return a.depth.CompareTo(b.depth); });
        RenumberDepths(list, w => w.depth, (w, d) => w.depth = d);
    }

    /// <summary>Renumbers all panels 0, 1, 2... keeping their order.</summary>
    public static void NormalizePanelDepths()
    {
        UIPanel[] list = FindActive<UIPanel>();
        System.Array.Sort(list, UIPanel.CompareFunc);
        RenumberDepths(list, p => p.depth, (p, d) => p.depth = d);
    }

    // Gives the sorted list the depths 0, 1, 2...: items of one depth keep one depth.
    static void RenumberDepths<T>(T[] list, System.Func<T, int> getDepth, System.Action<T, int> setDepth)
    {
        if (list.Length == 0) return;
        int start = 0;
        int current = getDepth(list[0]);
        for (int i = 0; i < list.Length; ++i)
        {
            T item = list[i];
            int depth = getDepth(item);
            if (depth == current) setDepth(item, start);
            else
            {
                current = depth;
                setDepth(item, ++start);
            }
        }
    }

    /// <summary>Tells every UIRect under go that its parent changed.</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
        UIRect[] rects = go.GetComponentsInChildren<UIRect>();
        for (int i = 0, imax = rects.Length; i < imax; ++i) rects[i].ParentHasChanged();
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go && go.activeInHierarchy;
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

    /// <summary>Activates or deactivates go; in compatibility mode an activated object whose children are all
    /// inactive has them activated too.</summary>
    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go)
        {
            if (state)
            {
                Activate(go.transform, compatibilityMode);
                CallCreatePanel(go.transform);
            }
            else go.SetActive(false);
        }
    }

    static void CallCreatePanel(Transform t)
    {
        UIWidget w = t.GetComponent<UIWidget>();
        if (w != null) w.CreatePanel();
        for (int i = 0, imax = t.childCount; i < imax; ++i) CallCreatePanel(t.GetChild(i));
    }

    static void Activate(Transform t, bool compatibilityMode)
    {
        SetActiveSelf(t.gameObject, true);
        if (compatibilityMode)
        {
            for (int i = 0, imax = t.childCount; i < imax; ++i)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeSelf) return;
            }
            for (int i = 0, imax = t.childCount; i < imax; ++i)
            {
                Transform child = t.GetChild(i);
                Activate(child, true);
            }
        }
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i) t.GetChild(i).gameObject.SetActive(state);
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i) SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static Vector3 Round(Vector3 v)
    {
        v.x = Mathf.Round(v.x);
        v.y = Mathf.Round(v.y);
        v.z = Mathf.Round(v.z);
        return v;
    }

    public static void MakePixelPerfect(Transform t)
    {
        UIWidget w = t.GetComponent<UIWidget>();
        if (w != null) w.MakePixelPerfect();
        for (int i = 0, imax = t.childCount; i < imax; ++i) MakePixelPerfect(t.GetChild(i));
    }
}
