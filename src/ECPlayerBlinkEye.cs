/*
 * Makes a skinned mesh blink by swapping the main texture of its renderer's first shared material
 * between an open and a closed texture on a timer. Setting open_path or close_path marks that
 * texture dirty, and Update then requests it through ResourceManager asynchronously before
 * checking the timers. OnEnable schedules the first close one blink interval ahead and the
 * reopening a remain interval after that; OnDisable restores the open texture and zeroes both
 * times so Update idles. Because sharedMaterials is changed, every renderer sharing that material
 * blinks too.
 */
using UnityEngine;
using AssetUtility;

public class ECPlayerBlinkEye : MonoBehaviour
{
    [System.NonSerialized]
    [HideInInspector]
    public float mNextBlinkTime = 0.0f;

    [System.NonSerialized]
    [HideInInspector]
    public float mNextCloseTime = 0.0f;

    public float mBlinkInterval = 3.0f;
    public float mRemainInterval = 0.2f;

    public float remain_interval
    {
        get
        {
            return mRemainInterval;
        }

        set
        {
            if (mRemainInterval == value)
            {
                return;
            }

            // Only positive values are taken, and only while mBlinkInterval exceeds the current
            // mRemainInterval; with the defaults 3 and 0.2, setting 0.5 succeeds and -1 is
            // ignored.
            if (value > 0.0f && mBlinkInterval > mRemainInterval)
            {
                mRemainInterval = value;
            }
        }
    }

    public float blink_interval
    {
        get
        {
            return mBlinkInterval;
        }

        set
        {
            if (mBlinkInterval == value)
            {
                return;
            }

            // Zero or negative intervals are ignored.
            if (value > 0.0f)
            {
                mBlinkInterval = value;
            }
        }
    }

    [System.NonSerialized]
    [HideInInspector]
    public Texture OpenTex = null;

    [System.NonSerialized]
    [HideInInspector]
    public Texture CloseTex = null;

    [System.NonSerialized]
    [HideInInspector]
    public string mOpenPath = string.Empty;

    [System.NonSerialized]
    [HideInInspector]
    public string mClosePath = string.Empty;

    public string open_path
    {
        get
        {
            return mOpenPath;
        }

        set
        {
            if (mOpenPath == value)
            {
                return;
            }

            // Null or empty paths are ignored, so a path is never cleared; a new path marks the
            // texture for reloading on the next running Update.
            if (!string.IsNullOrEmpty(value))
            {
                mOpenPath = value;
                mOpenTexDirty = true;
            }
        }
    }

    public string close_path
    {
        get
        {
            return mClosePath;
        }

        set
        {
            if (mClosePath == value)
            {
                return;
            }

            if (!string.IsNullOrEmpty(value))
            {
                mClosePath = value;
                mCloseTexDirty = true;
            }
        }
    }

    /// <summary>
    /// Both flags start true, so the first running Update requests both textures with whatever
    /// paths are set by then.
    /// </summary>
    protected bool mOpenTexDirty = true;
    protected bool mCloseTexDirty = true;

    void OnDestroy()
    {
        open_path = string.Empty;
        close_path = string.Empty;

        OpenTex = null;
        CloseTex = null;
    }

    protected void OnEnable()
    {
        // Example: enabled at Time.time 10 with defaults, the eyes close after 13 and reopen after
        // 13.2.
        mNextBlinkTime = Time.time + mBlinkInterval;
        mNextCloseTime = mNextBlinkTime + mRemainInterval;
    }

    protected void OnDisable()
    {
        if (OpenTex != null)
        {
            SkinnedMeshRenderer meshRenderer = transform.gameObject.GetComponent<SkinnedMeshRenderer>();
            if (meshRenderer && meshRenderer.sharedMaterials.Length > 0)
            {
                meshRenderer.sharedMaterials[0].SetTexture("_MainTex", OpenTex);
            }
        }

        mNextBlinkTime = 0.0f;
        mNextCloseTime = 0.0f;
    }

    protected void UpdateTexture()
    {
        if (mOpenTexDirty)
        {
            // A null asset leaves the previous texture in place.
            System.Action<Object> assetLoadCallBack = delegate(Object asset)
            {
                if (null != asset)
                {
                    this.OpenTex = asset as Texture;
                }
            };
            ResourceManager.AsyncLoadResourceAndCleanUp(mOpenPath, false, true, assetLoadCallBack, 1);
            // The flag is cleared when the load is requested, not when it completes, so each path
            // change triggers one request.
            mOpenTexDirty = false;
        }

        if (mCloseTexDirty)
        {
            System.Action<Object> assetLoadCallBack = delegate(Object asset)
            {
                if (null != asset)
                {
                    this.CloseTex = asset as Texture;
                }
            };
            ResourceManager.AsyncLoadResourceAndCleanUp(mClosePath, false, true, assetLoadCallBack, 1);
            mCloseTexDirty = false;
        }
    }

    void Update()
    {
        if (mNextBlinkTime <= 0.0f)
        {
            return;
        }

        UpdateTexture();

        // Closing reschedules only the next blink; mNextCloseTime still holds blink plus remain,
        // so the eyes reopen remain seconds after closing.
        if (Time.time > mNextBlinkTime)
        {
            SkinnedMeshRenderer meshRenderer = transform.gameObject.GetComponent<SkinnedMeshRenderer>();
            if (meshRenderer && meshRenderer.sharedMaterials.Length > 0)
            {
                meshRenderer.sharedMaterials[0].SetTexture("_MainTex", CloseTex);
            }
            mNextBlinkTime = Time.time + mBlinkInterval;
        }

        if (Time.time > mNextCloseTime)
        {
            SkinnedMeshRenderer meshRenderer = transform.gameObject.GetComponent<SkinnedMeshRenderer>();
            if (meshRenderer && meshRenderer.sharedMaterials.Length > 0)
            {
                meshRenderer.sharedMaterials[0].SetTexture("_MainTex", OpenTex);
            }
            // Computed from the already advanced blink time: closing at 13.01 sets the next blink
            // to 16.01, reopening at 13.21 sets the next reopening to 16.21.
            mNextCloseTime = mNextBlinkTime + mRemainInterval;
        }
    }
}
