// Stand-in for NGUI (UI asset): UIRoot, the top of a UI tree; scales it so that activeHeight units fill the screen height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>The older NGUI names, as the project uses them (FixedSize).</summary>
    public enum Scaling
    {
        PixelPerfect,
        FixedSize,
        FixedSizeOnMobiles,
    }

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool adjustByDPI = false;
    public bool shrinkPortraitUI = false;

    Transform mTrans;

    /// <summary>Height of the UI in virtual pixels.</summary>
    public int activeHeight
    {
        get
        {
            // FixedSizeOnMobiles acts as FixedSize on every platform in this stub, and adjustByDPI
            // and shrinkPortraitUI are ignored; NGUI fixes the height only on mobiles and applies
            // both settings.
            if (scalingStyle == Scaling.FixedSize || scalingStyle == Scaling.FixedSizeOnMobiles) return Mathf.Max(2, manualHeight);
            int height = Mathf.Max(2, Screen.height);
            if (height < minimumHeight) return minimumHeight;
            if (height > maximumHeight) return maximumHeight;
            return height;
        }
    }

    /// <summary>Virtual pixels per screen pixel.</summary>
    public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        return (root != null) ? root.pixelSizeAdjustment : 1f;
    }

    public float GetPixelSizeAdjustment(int height)
    {
        height = Mathf.Max(2, height);
        return (float)activeHeight / height;
    }

    protected virtual void Awake() { mTrans = transform; }
    protected virtual void OnEnable() { list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }

    protected virtual void Start() { Update(); }

    void Update()
    {
        if (mTrans == null) mTrans = transform;
        float calcActiveHeight = activeHeight;
        if (calcActiveHeight > 0f)
        {
            float size = 2f / calcActiveHeight;
            Vector3 ls = mTrans.localScale;
            if (!(Mathf.Abs(ls.x - size) <= float.Epsilon) || !(Mathf.Abs(ls.y - size) <= float.Epsilon) || !(Mathf.Abs(ls.z - size) <= float.Epsilon))
            {
                mTrans.localScale = new Vector3(size, size, size);
            }
        }
    }
}
