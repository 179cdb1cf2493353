/*
 * Keeps a HUD element over a 3D target. Each frame it maps the target's viewport position through
 * the shared UI camera and rounds the result to whole local units. It hides its children when the
 * target is off-screen, farther than cullDistance, or when enableAll is false. Across all
 * instances, only two hidden HUDs may be shown again per frame, and the camera matrices are cached
 * once per frame. When distance culling is on, child widget depths are shifted by distance about
 * once a second, so nearer targets draw above farther ones.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helper class that can be used to make a widget follow a target in 3D space using NGUI.
/// </summary>

[AddComponentMenu("NGUI/HUD/Follow Target")]
public class HUDFollowTarget : MonoBehaviour
{
	public bool disableIfInvisible = true;
	public bool enableAll = true;
	public Transform target;
	public Vector3 offset = Vector3.zero;

	public float targetDepth;
	/// <summary>
	/// Shared by every instance and set from outside this class. Update does nothing while either
	/// camera is null.
	/// </summary>
	public static Camera gameCamera;
	public static Camera uiCamera;
	public static float cullZDepth = 6f;
	/// <summary>
	/// 0 turns distance culling off.
	/// </summary>
	public static float cullDistance = 0f;

	Transform mTrans;
	bool mIsVisible = false;
	Transform mRootTrans;
	static int frameCount = 0;
	static int currentCountActivateInOnFrame = 0;

	static int maxCountActivateInOnFrame = 2;

	static Matrix4x4 cameraMatrix;
	static Matrix4x4 projectMatrix;

    void Awake()
    {
        mTrans = transform;
    }
    
	List<DepthData> widgets = new List<DepthData>();

	/// <summary>
	/// Without a target the component disables itself. Each child widget's depth, including widgets
	/// on inactive objects, is stored as the base for the later depth shifts. With no UIRoot above
	/// it, mRootTrans stays null and Update exits early.
	/// </summary>
	void Start ()
	{
		if (target != null)
		{
			SetVisible(false);
		}
		else
		{
			Debug.LogError("Expected to have 'target' set to a valid transform", this);
			enabled = false;
		}
		
		UIRoot tRoot = NGUITools.FindInParents<UIRoot>(transform);
		if(tRoot == null)return;
		
		mRootTrans = tRoot.gameObject.transform;
		
		UIWidget[] tWidget = this.GetComponentsInChildren<UIWidget>(true);
		
		foreach (var item in tWidget)
		{
			DepthData data = new DepthData(item, item.depth);
			widgets.Add(data);	
		}
	}

	private class DepthData
	{
		public UIWidget widget;
		public int depth;
		public DepthData(UIWidget w , int d)
		{
			widget = w;
			depth = d;	
		}
	}
		
	/// <summary>
	/// Toggles only the direct children, so the follower itself stays active and keeps running
	/// Update.
	/// </summary>
	public void SetVisible(bool val)
	{
		mIsVisible = val;
	
		for (int i = 0, imax = mTrans.childCount; i < imax; ++i)
		{
			GameObject qChild = mTrans.GetChild(i).gameObject;
			NGUITools.SetActive(qChild, val);
		}
	}

    private float time;

	private float updateTimeDelt = 1f;

    void Update()
    {
		if (mRootTrans == null || target == null  || gameCamera == null || uiCamera == null || mTrans==null)return;
		
		// Target's world position, adjusted by the offset
		Vector3 pos = target.position;
		pos += offset;

		// Calculate the target's position relative to the camera's field of view
		Vector3 viewPos = gameCamera.WorldToViewportPoint(pos);

		// Determine if the target is actually in front of this camera
		// if no disable..
		bool isVisible = (gameCamera.isOrthoGraphic || viewPos.z > 0f) && 
						 (!disableIfInvisible || 
						   (viewPos.x > 0f && viewPos.x < 1f && viewPos.y > 0f && viewPos.y < 1f));		
		
		isVisible = enableAll == false? false : isVisible;

		if(isVisible == true && cullDistance > 0f)
		{
			Vector3 tPos = gameCamera.transform.position - target.position;
			if(tPos.sqrMagnitude > cullDistance * cullDistance)
			{
				isVisible = false;
			}
			// Example: a target 10 units away gives -100, and a widget with base depth 5 gets -95.
			// This value is refreshed only while distance culling is on.
			targetDepth = -tPos.sqrMagnitude;
		}
		
		// Hiding takes effect at once, while showing goes through the per-frame limit below.
		if (mIsVisible != isVisible)
		{
			if(isVisible == false)
			{
				SetVisible(isVisible);  
			}
		}

		if (isVisible == true)
		{
			time += Time.deltaTime;
			if (time >= updateTimeDelt)
			{
				foreach (DepthData depth in widgets)
				{
					if (depth.widget != null)
					{
						depth.widget.depth = depth.depth + Mathf.FloorToInt(targetDepth); 
					}
				}
				time = 0f;
			}
            // The first visible instance in each frame refreshes the cached matrices and resets
            // the count of instances shown again.
            if (frameCount != Time.frameCount)
            {
                frameCount = Time.frameCount;

                cameraMatrix = gameCamera.worldToCameraMatrix;

                projectMatrix = gameCamera.projectionMatrix;

                currentCountActivateInOnFrame = 0;
            }

			if (!mIsVisible)
			{
                // A third instance waiting to be shown in the same frame stays hidden and tries
                // again next frame.
                if (++currentCountActivateInOnFrame <= maxCountActivateInOnFrame)
                {
                    SetVisible(true);
                }
			}

            if (mIsVisible)
            {
                Vector3 cameraPos = cameraMatrix.MultiplyPoint3x4(pos);
                Vector3 cameraProjectPos = projectMatrix.MultiplyPoint(cameraPos);

                mTrans.position = uiCamera.ViewportToWorldPoint(viewPos);

                viewPos = mTrans.localPosition;

                viewPos.x = Mathf.FloorToInt(viewPos.x + 0.5f);
                viewPos.y = Mathf.FloorToInt(viewPos.y + 0.5f);

                // Local x and y are rounded to whole units, and z is taken from the projected
                // depth divided by the root's z scale.
                viewPos.z = cameraProjectPos.z / mRootTrans.localScale.z;
                
                mTrans.localPosition = viewPos;

                

                mTrans.localScale = Vector3.one;
            }
		}

		// Called on every frame that passes the early return, whether or not the target is
		// visible.
		OnUpdate(isVisible);
    }

    protected virtual void OnUpdate(bool isVisible)
    {

    }


	void OnDestroy()
	{
		widgets.Clear();
	}
}
