/*
 * Fits the attached UIWidget's rectangle to the area covered by a container object. The area comes
 * from one of three sources: the container's own widget bounds, its panel's clip region or virtual
 * screen area, or the bounds of the widgets under it. Reposition caches its references on first
 * use, builds mRect in the source space, converts the two corners into the widget's parent space
 * and applies them with SetRect. Start runs it once. With runOnlyOnce set in play mode the
 * component then disables itself, and only UICamera.onScreenResize triggers it again.
 */
using UnityEngine;

public class UIResizedSnap : MonoBehaviour
{

	public GameObject container;


	UIWidget mSelfWidget;
	Transform mTrans;
	UIRoot mRoot;
	bool mInitDone = false;
	bool mStarted = false;

	//only execute in initial

	public bool runOnlyOnce = true;

	Rect mRect = new Rect();



	#region Executive Methods
	/// <summary>
	/// Once the component has disabled itself, Update no longer runs each frame, so a resize calls
	/// it directly. The mStarted check skips resizes that arrive before Start has done the first
	/// pass.
	/// </summary>
	void ScreenSizeChanged()
	{
		if (mStarted && runOnlyOnce)
		{
			Update();
		}
	}

	void Awake()
	{
		UICamera.onScreenResize += ScreenSizeChanged;
	}

	void OnDestroy()
	{
		UICamera.onScreenResize -= ScreenSizeChanged;
	}

	void Start() 
	{
		Update();
		mStarted = true;
	}

	void Update()
	{ 
		Reposition();

		if (runOnlyOnce && Application.isPlaying)
		{
			enabled = false;
		}
	}
	#endregion

	/// <summary>
	/// Init the function
	/// 
	/// </summary>
	void Init()
	{
		mTrans = this.transform;
		mRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);
		mSelfWidget = this.GetComponent<UIWidget>();
	}

	/// <summary>
	/// Execute the script
	/// 
	/// </summary>
	[ContextMenu("Execute")]
	public void Reposition()
	{
		if (!mInitDone)
		{
			Init();
			mInitDone = true;
		}

		if (mSelfWidget == null)
			return;

		// A panel is looked up only when the container has no UIWidget, so a widget always takes
		// precedence.
		UIWidget pw = (container != null) ? container.GetComponent<UIWidget>() : null;
		UIPanel cp = (container != null && pw == null) ? container.GetComponent<UIPanel>() : null;

		if (pw != null)
		{
			Bounds b = pw.CalculateBounds(container.transform.parent);
			mRect.x = b.min.x;
			mRect.y = b.min.y;
			mRect.width = b.size.x;
			mRect.height = b.size.y;
		}
		else if (cp != null)
		{
			if (cp.clipping == UIDrawCall.Clipping.None)
			{
				// Panel has no clipping -- used the UI's virtual dimensions instead
				Vector2 size = NGUITools.screenSize;
				// Scales the screen to the root's virtual height and halves it, giving a rect
				// centred on the origin. For example, a 1920x1080 screen with activeHeight 720
				// gives 720/1080*0.5 = 0.333, so the rect is -640..640 by -360..360.
				float aspect = (mRoot != null) ? mRoot.activeHeight / size.y * 0.5f : 0.5f;
				mRect.xMin = -size.x * aspect;
				mRect.yMin = -size.y * aspect;
				mRect.xMax = -mRect.xMin;
				mRect.yMax = -mRect.yMin;
			}
			else 
			{
				Vector4 clip = cp.finalClipRegion;
				// The clip region holds a centre in x,y and a size in z,w. For example,
				// (0,0,400,300) becomes x=-200, y=-150, width 400, height 300.
				mRect.x = clip.x - clip.z * 0.5f;
				mRect.y = clip.y - clip.w * 0.5f;
				mRect.width = clip.z;
				mRect.height = clip.w;
			}
		}
		else if (container != null)
		{	
			Transform rt = container.transform.parent;

			Bounds b = (rt != null) ? NGUIMath.CalculateRelativeWidgetBounds(rt, container.transform) :
				NGUIMath.CalculateRelativeWidgetBounds(container.transform);
			
			mRect.x = b.min.x;
			mRect.y = b.min.y;
			mRect.width = b.size.x;
			mRect.height = b.size.y;
			
		}//end of if container not null
		else return;

		// Skips the update only when both sides are near zero; a rect with one zero side is still
		// applied.
		if (mRect.width < float.Epsilon && mRect.height < float.Epsilon) return;

		Vector3 v0 = new Vector3(mRect.xMin, mRect.yMin, 0f);
		Vector3 v1 = new Vector3(mRect.xMax, mRect.yMax, 0f);

		if (cp != null)
		{
			// UIPanel-based snapping
			v0 = mSelfWidget.gameObject.transform.parent.InverseTransformPoint(cp.cachedTransform.TransformPoint(v0));
			v1 = mSelfWidget.gameObject.transform.parent.InverseTransformPoint(cp.cachedTransform.TransformPoint(v1));
		}
		else if (container != null)
		{
			// Non-panel UIWidget-based snapping
			Transform rt = container.transform.parent;

			// When the container has no parent, its bounds are already relative to itself and the
			// corners are used unchanged.
			if (rt != null)
			{
				v0 = mSelfWidget.gameObject.transform.parent.InverseTransformPoint(rt.TransformPoint(v0));
				v1 = mSelfWidget.gameObject.transform.parent.InverseTransformPoint(rt.TransformPoint(v1));
			}
		}

		mSelfWidget.SetRect(v0.x, v0.y, v1.x - v0.x, v1.y - v0.y);
	}

}
